// What an app does with the binding: two bridges stand for two participants, alice and bob, in one room.
using System;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using Android.App;
using Android.Content;
using Android.Media;
using Com.Talrilio.Livekit;

// Runs the bridge API once end to end and prints each callback. Both bridges start events, bob
// first tries a malformed token, and then both connect. Alice publishes microphone, camera and
// screen share, and bob subscribes to her tracks while renderers are made and released. Audio
// routing and the voice gate are tried next, then everything is switched off before both
// disconnect.
const string Url = "ws://localhost:7880";
var context = Application.Context;
var alice = new TalrilioLiveKitBridge (context, true);
var bob = new TalrilioLiveKitBridge (context, false);
alice.StartEvents (new Printer ("alice"));
bob.StartEvents (new Printer ("bob"));
bob.Connect (Url, "not-a-token", true, new Printer ("bob, malformed token"));
alice.Connect (Url, Token ("alice"), true, new Printer ("alice connects"));
// Bob connects with autoSubscribe off, so he receives none of alice's tracks until he asks for
// them with SetSubscribed.
bob.Connect (Url, Token ("bob"), false, new Printer ("bob connects"));
Console.WriteLine ($"local identities: {alice.LocalIdentity ()}, {bob.LocalIdentity ()}");

alice.SetMicrophoneEnabled (true, new Printer ("microphone on"));
alice.SetCameraEnabled (true, new Printer ("camera on"));
alice.SetScreenShareEnabled (true, new Intent (), new Printer ("screen share on"));
// In bob's snapshot the local participant comes first, so index 1 is alice. Her tracks become a
// map from source to sid, which ToDictionary could not build if two tracks shared a source.
var sids = JsonNode.Parse (bob.SnapshotJson ()!)! ["participants"]! [1]! ["tracks"]!.AsArray ().ToDictionary (t => (string) t! ["source"]!, t => (string) t! ["sid"]!);
Console.WriteLine ($"bob subscribes to alice's camera, microphone: {bob.SetSubscribed ("alice", sids ["camera"], true)}, {bob.SetSubscribed ("alice", sids ["microphone"], true)}");
// The second argument is the key a renderer is later released by, as bob does with "alice". The
// last argument mirrors the view, which is used for alice's own camera.
Console.WriteLine ($"renderers of alice's camera for bob, for alice mirrored: {bob.CreateRenderer (context, "alice", "alice", sids ["camera"], false)}, {alice.CreateRenderer (context, "self", "alice", sids ["camera"], true)}");
bob.ReleaseRenderer ("alice");
alice.ReleaseAllRenderers ();
Console.WriteLine ($"bob unsubscribes from alice's camera: {bob.SetSubscribed ("alice", sids ["camera"], false)}");

Console.WriteLine ($"audio devices: {alice.AudioDevicesJson ()}; select the earpiece: {alice.SelectAudioDevice ("earpiece", null)}");
foreach (var device in ((AudioManager) context.GetSystemService (Context.AudioService)!).GetDevices (GetDevicesTargets.All)!)
	Console.WriteLine ($"{device.Type} (id {device.Id}) as the preferred input: {alice.SetPreferredInputDevice (device)}");
// The gate is set on the class rather than on alice, so it is switched off again right after the
// snapshot.
TalrilioLiveKitBridge.SetVoiceGate (true, 0.5f);
Console.WriteLine ($"alice with the voice gate at 0.5: {alice.SnapshotJson ()}");
TalrilioLiveKitBridge.SetVoiceGate (false, 0f);

alice.SetScreenShareEnabled (false, null, new Printer ("screen share off"));
alice.SetCameraEnabled (false, new Printer ("camera off"));
alice.SetMicrophoneEnabled (false, new Printer ("microphone off"));
bob.DisconnectAndRelease ();
alice.DisconnectAndRelease ();
Console.WriteLine ($"alice: {alice.SnapshotJson ()}");

// An access token to the room "demo"; the stand-in server does not check its signature.
static string Token (string identity)
{
	// Base64url without padding: "{}" gives "e30=" in Base64 and then "e30" once the '=' is
	// trimmed, while '+' and '/' become '-' and '_'.
	static string Encode (string json) => Convert.ToBase64String (Encoding.UTF8.GetBytes (json)).TrimEnd ('=').Replace ('+', '-').Replace ('/', '_');
	return Encode ("{\"alg\":\"none\"}") + "." + Encode ($"{{\"sub\":\"{identity}\",\"video\":{{\"room\":\"demo\"}}}}") + ".";
}

class Printer (string name) : Java.Lang.Object, TalrilioLiveKitBridge.IListener, TalrilioLiveKitBridge.IResultCallback {
	public void OnEvent (string? type, string? participantIdentity, string? trackSid) => Console.WriteLine ($"{name} event: {type} {participantIdentity} {trackSid}");

	public void OnResult (bool success, string? error) => Console.WriteLine ($"{name}: {(success ? "ok" : "failed, " + error)}");
}
