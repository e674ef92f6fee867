public class Placeholder { static void Main() {} }
