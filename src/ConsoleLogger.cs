using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

public class ConsoleLogger : MonoBehaviour {

	public string Identificator;
	// Where "Send Log" posts the log; the start points it at this machine.
	public string ServerUrl = "http://203.0.113.10/Contagion/log.php";
	int fileIndex;

	void Start () {

		// Takes the first Identificator_N.log that does not exist yet, counting from 0, so files
		// from earlier runs are kept.
		do {
			logFile =  GetDataPath() + "/" + Identificator + "_" + fileIndex + ".log";
			fileIndex++;
		} while (System.IO.File.Exists(logFile) == true);
	}

	string GetDataPath () {

		string path = null;
		
		
		switch (Application.platform) {
		default:
			path = Application.dataPath + "/Sources";
			break;
		case RuntimePlatform.OSXEditor:
			path = Application.dataPath + "/Sources";
			break;
		case RuntimePlatform.WindowsEditor:
			path = Application.dataPath + "/Sources";
			break;
		case RuntimePlatform.IPhonePlayer:
			path = Application.dataPath.Substring(0, Application.dataPath.Length - 20) + "Documents";
			break;
		case RuntimePlatform.Android:
			path = Application.persistentDataPath + "/Logs";
			break;
		}
		// Created on first use so the existence check and appends have a directory.
		if (!Directory.Exists(path)){
			Directory.CreateDirectory(path);
		}
		return path;
	}

	public string logFile;

	private bool butHidden = false;
	private bool logWinHidden = true;

	void OnEnable() 
	{
		// Every engine log message reaches HandleLog while the component is enabled. OnDisable
		// unregisters it.
		Application.RegisterLogCallback(HandleLog);
		

	}

	string filename = "0";

	void OnGUI()
	{
		if (GUILayout.Button("Send Log")) {
			StartCoroutine(sendlog());
		}

	}
	
	IEnumerator sendlog ()
	{
		
		
		WWWForm form = new WWWForm( );

		// Sends the file this run writes, chosen in Start.
		form.AddBinaryData( "logfile" , System.IO.File.ReadAllBytes(logFile) , Path.GetFileNameWithoutExtension(logFile) , "text/plain" );


		WWW req = new WWW( ServerUrl , form );
		yield return req;

		UnityEngine.Debug.Log(req.text);
		
		
	}

	void OnDisable() 
	{
		Application.RegisterLogCallback(null);
	}
	
	void HandleLog(string logString, string stackTrace, LogType type)
	{
		// The file is opened and closed for each message, and each entry sits between separator
		// lines. Messages that come before Start has chosen the file are not written.
		if (string.IsNullOrEmpty(logFile)) return;
		File.AppendAllText(logFile, "----------------Log Message--------------\r\n" + 
		            logString + "\r\n"+"----------------Stack Trace--------------\r\n" + 
		            stackTrace+"\r\n=====================================\r\n\r\n");
	}
}
