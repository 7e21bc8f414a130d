// Stand-in for the Everyplay SDK (recording and sharing videos of a run): nothing is recorded; it keeps the
// recording's state and metadata, logs them, and raises UploadDidComplete when the host shares the last recording.
using System.Collections.Generic;
using UnityEngine;

public class Everyplay
{
	public delegate void UploadDidCompleteDelegate(int videoId);

	static Everyplay instance;
	public static Everyplay SharedInstance { get { return instance ?? (instance = new Everyplay()); } }

	public event UploadDidCompleteDelegate UploadDidComplete;

	internal bool recording, paused, hasRecording;
	internal readonly Dictionary<string, object> metadata = new Dictionary<string, object>();
	int uploads;

	public void StartRecording() { recording = true; paused = false; metadata.Clear(); Debug.Log("Everyplay: recording started"); }
	public void StopRecording()
	{
		if (recording) hasRecording = true;
		recording = false;
		paused = false;
		Debug.Log("Everyplay: recording stopped");
	}
	public void PauseRecording() { if (recording) paused = true; Debug.Log("Everyplay: recording paused"); }
	public void ResumeRecording() { if (recording) paused = false; Debug.Log("Everyplay: recording resumed"); }
	public void PlayLastRecording() { Debug.Log("Everyplay: playing the last recording" + (hasRecording ? "" : " (none)")); }
	public void SetMetadata(string key, object value) { metadata[key] = value; }

	/// <summary>The host's side: the user shares the last recording and its upload completes.</summary>
	internal void Share()
	{
		if (!hasRecording) return;
		uploads++;
		Debug.Log("Everyplay: video " + uploads + " uploaded");
		if (UploadDidComplete != null) UploadDidComplete(uploads);
	}

	internal static void Reset() { instance = null; }
}
