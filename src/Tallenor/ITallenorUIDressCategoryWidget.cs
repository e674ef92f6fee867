/// <summary>
/// A UI widget showing a dress UI category.
/// </summary>
public interface ITallenorUIDressCategoryWidget
{
}
