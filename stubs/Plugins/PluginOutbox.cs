// Stand-in for the device's mail and share senders: writes each message (text and image copy) into the outbox folder.
using UnityEngine;
using System.IO;

internal static class PluginOutbox
{
	// Files are numbered in order: 001_mail.txt, 001_mail.png, 002_share_social.txt ...
	public static void Write(string pKind, string pText, string pAttachmentPath)
	{
		string _tFolder = Application.persistentDataPath + "/outbox";
		Directory.CreateDirectory(_tFolder);
		
		string _tName = (Directory.GetFiles(_tFolder, "*.txt").Length + 1).ToString("000") + "_" + pKind;
		File.WriteAllText(_tFolder + "/" + _tName + ".txt", pText);
		File.Copy(pAttachmentPath, _tFolder + "/" + _tName + Path.GetExtension(pAttachmentPath), true);
		
		Debug.Log("Outbox: " + _tName + " written");
	}
}
