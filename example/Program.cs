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

var context = Application.Context;
var alice = new TalrilioLiveKitBridge (context, true);
var bob = new TalrilioLiveKitBridge (context, false);
alice.StartEvents (new Printer ("alice"));
bob.StartEvents (new Printer ("bob"));

bob.Connect ("ws://localhost:7880", "not-a-token", true, new Printer ("bob connects with a malformed token"));
alice.Connect ("ws://localhost:7880", Token ("alice"), true, new Printer ("alice connects"));
bob.Connect ("ws://localhost:7880", Token ("bob"), false, new Printer ("bob connects, subscribing by hand"));
Console.WriteLine ($"local identities: {alice.LocalIdentity ()}, {bob.LocalIdentity ()}");

alice.SetMicrophoneEnabled (true, new Printer ("alice's microphone on"));
alice.SetCameraEnabled (true, new Printer ("alice's camera on"));
alice.SetScreenShareEnabled (true, new Intent (), new Printer ("alice's screen share on"));
string camera = Sid (bob, "camera");
Console.WriteLine ($"bob subscribes to alice's camera and microphone: {bob.SetSubscribed ("alice", camera, true)}, {bob.SetSubscribed ("alice", Sid (bob, "microphone"), true)}");
Console.WriteLine ($"bob's view of alice's camera: {bob.CreateRenderer (context, "alice", "alice", camera, false) != null}");
Console.WriteLine ($"alice's mirrored self view: {alice.CreateRenderer (context, "self", "alice", Sid (alice, "camera"), true) != null}");
Console.WriteLine ($"bob: {bob.SnapshotJson ()}");
bob.ReleaseRenderer ("alice");
alice.ReleaseAllRenderers ();
Console.WriteLine ($"bob unsubscribes from alice's camera: {bob.SetSubscribed ("alice", camera, false)}");

Console.WriteLine ($"audio devices: {alice.AudioDevicesJson ()}");
Console.WriteLine ($"select the earpiece: {alice.SelectAudioDevice ("earpiece", null)}");
var audio = context.GetSystemService (Context.AudioService).JavaCast<AudioManager> ()!;
foreach (var device in audio.GetDevices (GetDevicesTargets.All)!)
	Console.WriteLine ($"{device.Type} (id {device.Id}) as the preferred input: {alice.SetPreferredInputDevice (device)}");
TalrilioLiveKitBridge.SetVoiceGate (true, 0.5f);
Console.WriteLine ($"alice with the voice gate at 0.5: {alice.SnapshotJson ()}");
TalrilioLiveKitBridge.SetVoiceGate (false, 0f);

alice.SetScreenShareEnabled (false, null, new Printer ("alice's screen share off"));
alice.SetCameraEnabled (false, new Printer ("alice's camera off"));
alice.SetMicrophoneEnabled (false, new Printer ("alice's microphone off"));
bob.DisconnectAndRelease ();
alice.DisconnectAndRelease ();
Console.WriteLine ($"alice: {alice.SnapshotJson ()}");

// An access token to the room "demo"; the stand-in server reads it without checking a signature.
static string Token (string identity)
{
	static string Encode (string json) => Convert.ToBase64String (Encoding.UTF8.GetBytes (json)).TrimEnd ('=').Replace ('+', '-').Replace ('/', '_');
	return Encode ("{\"alg\":\"none\"}") + "." + Encode ($"{{\"sub\":\"{identity}\",\"video\":{{\"room\":\"demo\",\"roomJoin\":true}}}}") + ".";
}

// The sid of alice's track from that source, as bridge's snapshot shows it.
static string Sid (TalrilioLiveKitBridge bridge, string source)
{
	var alice = JsonNode.Parse (bridge.SnapshotJson ()!)! ["participants"]!.AsArray ().First (p => (string?) p! ["identity"] == "alice")!;
	return (string) alice ["tracks"]!.AsArray ().First (t => (string?) t! ["source"] == source)! ["sid"]!;
}

class Printer (string name) : Java.Lang.Object, TalrilioLiveKitBridge.IListener, TalrilioLiveKitBridge.IResultCallback {
	public void OnEvent (string? type, string? participantIdentity, string? trackSid)
	{
		Console.WriteLine ($"{name} event: {type} {participantIdentity} {trackSid}");
	}

	public void OnResult (bool success, string? error)
	{
		Console.WriteLine ($"{name}: {(success ? "ok" : "failed, " + error)}");
	}
}
