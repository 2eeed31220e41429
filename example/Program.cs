// What an app does with the binding: two bridges stand for two participants, alice and bob, in one room.
using System;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using Android.App;
using Android.Content;
using Android.Media;
using Android.Runtime;
using Com.Talrilio.Livekit;

const string Url = "ws://localhost:7880";
var context = Application.Context;
var alice = new TalrilioLiveKitBridge (context, true);
var bob = new TalrilioLiveKitBridge (context, false);
alice.StartEvents (new Printer ("alice"));
bob.StartEvents (new Printer ("bob"));

bob.Connect (Url, "not-a-token", true, new Printer ("bob connects with a malformed token"));
alice.Connect (Url, Token ("alice", "demo"), true, new Printer ("alice connects"));
bob.Connect (Url, Token ("bob", "demo"), false, new Printer ("bob connects, subscribing by hand"));
Console.WriteLine ($"local identities: {alice.LocalIdentity ()}, {bob.LocalIdentity ()}");

alice.SetMicrophoneEnabled (true, new Printer ("alice's microphone on"));
alice.SetCameraEnabled (true, new Printer ("alice's camera on"));
alice.SetScreenShareEnabled (true, null, new Printer ("alice's screen share without the permission Intent"));
alice.SetScreenShareEnabled (true, new Intent (), new Printer ("alice's screen share on"));

string camera = Sid (bob, "alice", "camera");
Console.WriteLine ($"bob's renderer before subscribing: {bob.CreateRenderer (context, "alice-camera", "alice", camera, false)?.ToString () ?? "none"}");
Console.WriteLine ($"bob subscribes to alice's camera: {bob.SetSubscribed ("alice", camera, true)}");
Console.WriteLine ($"bob's renderer: {bob.CreateRenderer (context, "alice-camera", "alice", camera, false) != null}");
Console.WriteLine ($"alice's mirrored self view: {alice.CreateRenderer (context, "self", "alice", Sid (alice, "alice", "camera"), true) != null}");
Console.WriteLine ($"bob subscribes to alice's microphone: {bob.SetSubscribed ("alice", Sid (bob, "alice", "microphone"), true)}");
Console.WriteLine ($"bob's snapshot: {bob.SnapshotJson ()}");
bob.ReleaseRenderer ("alice-camera");
alice.ReleaseAllRenderers ();
Console.WriteLine ($"renderers released: {alice.SnapshotJson ()!.Contains ("\"renderers\":[]")}");
Console.WriteLine ($"bob unsubscribes from alice's camera: {bob.SetSubscribed ("alice", camera, false)}");

Console.WriteLine ($"audio devices: {alice.AudioDevicesJson ()}");
Console.WriteLine ($"select the earpiece: {alice.SelectAudioDevice ("earpiece", null)}");
var audio = context.GetSystemService (Context.AudioService).JavaCast<AudioManager> ()!;
foreach (var device in audio.GetDevices (GetDevicesTargets.All)!)
	Console.WriteLine ($"preferred input {device.Type} (id {device.Id}, input {device.IsSource}): {alice.SetPreferredInputDevice (device)}");

TalrilioLiveKitBridge.SetVoiceGate (true, 0.5f);
Console.WriteLine ($"alice's snapshot, voice gate at 0.5: {alice.SnapshotJson ()}");
TalrilioLiveKitBridge.SetVoiceGate (true, 0.1f);
Console.WriteLine ($"alice's snapshot, voice gate at 0.1: {alice.SnapshotJson ()}");
TalrilioLiveKitBridge.SetVoiceGate (false, 0f);

alice.SetScreenShareEnabled (false, null, new Printer ("alice's screen share off"));
alice.SetCameraEnabled (false, new Printer ("alice's camera off"));
alice.SetMicrophoneEnabled (false, new Printer ("alice's microphone off"));
bob.DisconnectAndRelease ();
alice.DisconnectAndRelease ();
Console.WriteLine ($"alice's snapshot: {alice.SnapshotJson ()}");

// An access token for identity in room. The stand-in server reads it and does not check its signature.
static string Token (string identity, string room)
{
	static string Encode (string json) => Convert.ToBase64String (Encoding.UTF8.GetBytes (json)).TrimEnd ('=').Replace ('+', '-').Replace ('/', '_');
	return Encode ("{\"alg\":\"none\"}") + "." + Encode ($"{{\"sub\":\"{identity}\",\"video\":{{\"room\":\"{room}\",\"roomJoin\":true}}}}") + ".";
}

// The sid of a participant's track of that source, as the bridge's snapshot shows it.
static string Sid (TalrilioLiveKitBridge bridge, string identity, string source)
{
	var participant = JsonNode.Parse (bridge.SnapshotJson ()!)! ["participants"]!.AsArray ().First (p => (string?) p! ["identity"] == identity)!;
	return (string) participant ["tracks"]!.AsArray ().First (t => (string?) t! ["source"] == source)! ["sid"]!;
}

class Printer : Java.Lang.Object, TalrilioLiveKitBridge.IListener, TalrilioLiveKitBridge.IResultCallback {
	readonly string name;

	public Printer (string name)
	{
		this.name = name;
	}

	public void OnEvent (string? type, string? participantIdentity, string? trackSid)
	{
		Console.WriteLine ($"{name} event: {type} {participantIdentity} {trackSid}");
	}

	public void OnResult (bool success, string? error)
	{
		Console.WriteLine ($"{name}: {(success ? "ok" : "failed, " + error)}");
	}
}
