// Stand-in for the device's mail and share senders: writes each message (text and image copy) into the outbox folder.
using UnityEngine;
using System.IO;

internal static class PluginOutbox
{
	public static string Folder
	{
		get
		{
			return Application.persistentDataPath + "/outbox";
		}
	}
	
	// Files are numbered in order: 001_mail.txt, 001_mail.png, 002_share ...
	public static void Write(string pKind, string pText, string pAttachmentPath)
	{
		Directory.CreateDirectory(Folder);
		
		string _tName = (Directory.GetFiles(Folder, "*.txt").Length + 1).ToString("000") + "_" + pKind;
		File.WriteAllText(Folder + "/" + _tName + ".txt", pText);
		if (string.IsNullOrEmpty(pAttachmentPath) == false && File.Exists(pAttachmentPath))
		{
			File.Copy(pAttachmentPath, Folder + "/" + _tName + Path.GetExtension(pAttachmentPath), true);
		}
		
		Debug.Log("Outbox: " + _tName + " written");
	}
}
