/*
 * xUnit tests that drive TalrilioLiveKitBridge through connect, publishing, subscription,
 * renderers, audio routing, the voice gate, snapshots and disconnect. Join makes a bridge, hooks
 * one Recorder to both its events and its results, and connects it with an unsigned token for the
 * test's room. Recorder turns each callback into a string, so a whole sequence of events and
 * results can be compared with one Assert.Equal. Snapshot, Tracks and Sid read the bridge's JSON
 * state, in which index 0 is the local participant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Media;
using Com.Talrilio.Livekit;
using Xunit;

// One test a job, the participants of each in a room of its own.
public class BridgeTests {
	static readonly Context App = Application.Context;
	/// <summary>
	/// This is an instance field, and xUnit builds a new instance for each test, so every Fact gets
	/// its own GUID room.
	/// </summary>
	readonly string room = Guid.NewGuid ().ToString ();

	class Recorder : Java.Lang.Object, TalrilioLiveKitBridge.IListener, TalrilioLiveKitBridge.IResultCallback {
		public readonly List<string> Seen = [];
		/// <summary>
		/// Trim drops the spaces left by null parts, so ("connected", null, null) is recorded as
		/// "connected" and ("participantConnected", "bob", null) as "participantConnected bob".
		/// </summary>
		public void OnEvent (string? type, string? identity, string? sid) => Seen.Add ($"{type} {identity} {sid}".Trim ());
		public void OnResult (bool success, string? error) => Seen.Add (success ? "ok" : "failed: " + error);
	}

	static string Encode (string json) => Convert.ToBase64String (Encoding.UTF8.GetBytes (json)).TrimEnd ('=').Replace ('+', '-').Replace ('/', '_');
	/// <summary>
	/// The header is just "{}", and the payload puts identity in sub and the per-test room in
	/// video.room; nothing follows the trailing dot.
	/// </summary>
	string Token (string identity) => $"{Encode ("{}")}.{Encode ($"{{\"sub\":\"{identity}\",\"video\":{{\"room\":\"{room}\"}}}}")}.";

	// A bridge connected as identity, and the recorder of its events and results.
	(TalrilioLiveKitBridge, Recorder) Join (string identity, bool autoSubscribe = true)
	{
		// The second constructor argument picks the speakerphone. Join leaves it off, so audio
		// starts on the earpiece, as CreateRoutesAudioToTheEarpieceUnlessSpeakerphone checks.
		var (bridge, recorder) = (new TalrilioLiveKitBridge (App, false), new Recorder ());
		bridge.StartEvents (recorder);
		bridge.Connect ("wss://localhost", Token (identity), autoSubscribe, recorder);
		return (bridge, recorder);
	}

	static string Result (Action<Recorder> call)
	{
		var recorder = new Recorder ();
		call (recorder);
		// Single throws unless the call produced exactly one callback, so each use also asserts
		// that one result and no more came back.
		return recorder.Seen.Single ();
	}

	static JsonNode Snapshot (TalrilioLiveKitBridge bridge) => JsonNode.Parse (bridge.SnapshotJson ()!)!;
	static JsonArray Tracks (TalrilioLiveKitBridge bridge, int participant) => Snapshot (bridge) ["participants"]! [participant]! ["tracks"]!.AsArray ();
	static string Sid (TalrilioLiveKitBridge bridge, int participant, int track) => (string) Tracks (bridge, participant) [track]! ["sid"]!;

	[Fact]
	public void CreateRoutesAudioToTheEarpieceUnlessSpeakerphone ()
		=> Assert.Contains ("\"earpiece\",\"name\":\"Phone\",\"selected\":true", new TalrilioLiveKitBridge (App, false).AudioDevicesJson ());

	[Fact]
	public async Task EventsReachTheListenerFromAnyThread ()
	{
		var (alice, events) = Join ("alice");
		// Bob is built on a thread-pool thread, so alice's recorder has to receive his events
		// across threads.
		var (bob, _) = await Task.Run (() => Join ("bob"));
		bob.SetMicrophoneEnabled (true, null);
		string sid = Sid (bob, 0, 0);
		bob.DisconnectAndRelease ();
		// Alice was alone when she connected, so her Connect result "ok" comes right after
		// "connected", and bob's events follow. Autosubscribe gives her trackSubscribed as soon as
		// his track is published.
		Assert.Equal (["connected", "ok", "participantConnected bob", $"trackPublished bob {sid}", $"trackSubscribed bob {sid}", "participantDisconnected bob"], events.Seen);
	}

	[Fact]
	public void ConnectNeedsAWebSocketUrlAndAToken ()
	{
		var bridge = new TalrilioLiveKitBridge (App, false);
		// An http URL fails on its scheme, and "a.b" fails on the token, each as a single failed
		// result.
		Assert.Equal ("failed: invalid url: http://localhost", Result (r => bridge.Connect ("http://localhost", Token ("a"), true, r)));
		Assert.Equal ("failed: invalid access token", Result (r => bridge.Connect ("ws://localhost", "a.b", true, r)));
	}

	[Fact]
	public void LocalIdentityIsTheTokensOnceConnected ()
	{
		var bridge = new TalrilioLiveKitBridge (App, false);
		Assert.Null (bridge.LocalIdentity ());
		// Before any connect, publishing reports "not connected" through the callback rather than
		// throwing.
		Assert.Equal ("failed: not connected", Result (r => bridge.SetCameraEnabled (true, r)));
		bridge.Connect ("ws://localhost", Token ("alice"), true, null);
		Assert.Equal ("alice", bridge.LocalIdentity ());
	}

	void Publishes (string source, Action<TalrilioLiveKitBridge, bool, Recorder> enable)
	{
		var (alice, results) = Join ("alice");
		var (bob, _) = Join ("bob");
		enable (alice, true, results);
		// Bob sees alice at index 1, and her only track's source must be the one just enabled;
		// after she disables it, her track list is empty.
		Assert.Equal (source, (string?) Tracks (bob, 1) [0]! ["source"]);
		enable (alice, false, results);
		Assert.Empty (Tracks (bob, 1));
		// Earlier entries hold events and the Connect result, so only the last two, from enabling
		// and disabling, are checked.
		Assert.Equal (["ok", "ok"], results.Seen [^2..]);
	}

	[Fact]
	public void MicrophoneOnAndOff () => Publishes ("microphone", (bridge, on, r) => bridge.SetMicrophoneEnabled (on, r));

	[Fact]
	public void CameraOnAndOff () => Publishes ("camera", (bridge, on, r) => bridge.SetCameraEnabled (on, r));

	[Fact]
	public void ScreenShareOnAndOffWithItsPermission ()
	{
		Publishes ("screen_share", (bridge, on, r) => bridge.SetScreenShareEnabled (on, on ? new Intent () : null, r));
		// Without a permission intent the call fails. Only the start of the message is pinned.
		Assert.StartsWith ("failed: screen share needs", Result (r => Join ("carol").Item1.SetScreenShareEnabled (true, null, r)));
	}

	[Fact]
	public void SubscribeAndUnsubscribeARemoteTrack ()
	{
		var (alice, _) = Join ("alice");
		alice.SetCameraEnabled (true, null);
		var (bob, events) = Join ("bob", false);
		string sid = Sid (bob, 1, 0);
		Assert.True (bob.SetSubscribed ("alice", sid, true));
		Assert.True (bob.SetSubscribed ("alice", sid, false));
		// With autoSubscribe off, bob's Connect "ok" arrives after the events for alice, who was
		// already in the room, and before the subscribe. Unsubscribing then reports
		// trackUnsubscribed.
		Assert.Equal (["connected", "participantConnected alice", $"trackPublished alice {sid}", "ok", $"trackSubscribed alice {sid}", $"trackUnsubscribed alice {sid}"], events.Seen);
		// An unknown sid, or a participant subscribing to her own track, returns false.
		Assert.False (bob.SetSubscribed ("alice", "TR_unknown", true));
		Assert.False (alice.SetSubscribed ("alice", sid, true));
	}

	[Fact]
	public void RendererOnlyForASubscribedVideoTrack ()
	{
		var (alice, _) = Join ("alice");
		alice.SetCameraEnabled (true, null);
		alice.SetMicrophoneEnabled (true, null);
		var (bob, _) = Join ("bob");
		string camera = Sid (bob, 1, 0);
		Assert.NotNull (bob.CreateRenderer (App, "camera", "alice", camera, false));
		// Alice published the camera before the microphone, so track 1 is audio and gets no
		// renderer. An unknown participant gets none either, and neither does a camera that is no
		// longer subscribed.
		Assert.Null (bob.CreateRenderer (App, "microphone", "alice", Sid (bob, 1, 1), false));
		Assert.Null (bob.CreateRenderer (App, "carol", "carol", camera, false));
		bob.SetSubscribed ("alice", camera, false);
		Assert.Null (bob.CreateRenderer (App, "camera", "alice", camera, false));
	}

	[Fact]
	public void ReleaseOneRendererThenAll ()
	{
		var (alice, _) = Join ("alice");
		alice.SetCameraEnabled (true, null);
		alice.CreateRenderer (App, "a", "alice", Sid (alice, 0, 0), false);
		// Two keys may render the same track. Releasing an unknown key changes nothing, and the
		// snapshot lists only the remaining keys.
		alice.CreateRenderer (App, "b", "alice", Sid (alice, 0, 0), false);
		alice.ReleaseRenderer ("a");
		alice.ReleaseRenderer ("unknown");
		Assert.Equal ("[\"b\"]", Snapshot (alice) ["renderers"]!.ToJsonString ());
		alice.ReleaseAllRenderers ();
		Assert.Equal ("[]", Snapshot (alice) ["renderers"]!.ToJsonString ());
	}

	[Fact]
	public void AudioDevicesAreTheCommunicationDevices () => Assert.Equal (
		"[{\"id\":1,\"type\":\"earpiece\",\"name\":\"Phone\",\"selected\":false},{\"id\":2,\"type\":\"speaker\",\"name\":\"Phone\",\"selected\":true}]",
		new TalrilioLiveKitBridge (App, true).AudioDevicesJson ());

	[Fact]
	public void SelectAudioDeviceByTypeAndName ()
	{
		var bridge = new TalrilioLiveKitBridge (App, false);
		Assert.True (bridge.SelectAudioDevice ("speaker", "Phone"));
		Assert.Contains ("\"speaker\",\"name\":\"Phone\",\"selected\":true", bridge.AudioDevicesJson ());
		// A matching type with another name fails, and so does a type that has no device.
		Assert.False (bridge.SelectAudioDevice ("earpiece", "Headset"));
		Assert.False (bridge.SelectAudioDevice ("bluetooth", null));
	}

	[Fact]
	public void PreferredInputIsAnInputOrNone ()
	{
		var bridge = new TalrilioLiveKitBridge (App, false);
		var devices = ((AudioManager) App.GetSystemService (Context.AudioService)!).GetDevices (GetDevicesTargets.All)!;
		// Single also asserts that exactly one built-in microphone is among the inputs. An output
		// is refused, and null clears the preference and returns true.
		Assert.True (bridge.SetPreferredInputDevice (devices.Single (d => d.IsSource && d.Type == AudioDeviceType.BuiltinMic)));
		Assert.False (bridge.SetPreferredInputDevice (devices.First (d => !d.IsSource)));
		Assert.True (bridge.SetPreferredInputDevice (null));
	}

	[Fact]
	public void VoiceGateSilencesTheMicrophoneBelowItsThreshold ()
	{
		var (alice, _) = Join ("alice");
		var (bob, _) = Join ("bob");
		alice.SetMicrophoneEnabled (true, null);
		double Level () => (double) Snapshot (bob) ["participants"]! [1]! ["audioLevel"]!;
		try {
			TalrilioLiveKitBridge.SetVoiceGate (true, 0.5f);
			// The level is alice's as bob sees it: 0 while the gate's 0.5 threshold is above it,
			// and between 0.2 and 0.22 once the threshold drops to 0.1. The gate is set on the
			// class, so finally switches it off even when an assertion fails.
			Assert.Equal (0, Level ());
			TalrilioLiveKitBridge.SetVoiceGate (true, 0.1f);
			Assert.InRange (Level (), 0.2, 0.22);
		} finally {
			TalrilioLiveKitBridge.SetVoiceGate (false, 0);
		}
	}

	[Fact]
	public void SnapshotShowsTheRoom ()
	{
		var (alice, _) = Join ("alice");
		var (bob, _) = Join ("bob");
		bob.SetCameraEnabled (true, null);
		// This compares the exact JSON, so field order and the local participant coming first are
		// pinned. Bob's camera shows as subscribed because Join leaves autoSubscribe on.
		Assert.Equal ("{\"state\":\"connected\",\"localIdentity\":\"alice\",\"participants\":[{\"identity\":\"alice\",\"local\":true,\"audioLevel\":0,\"tracks\":[]},"
			+ $"{{\"identity\":\"bob\",\"local\":false,\"audioLevel\":0,\"tracks\":[{{\"sid\":\"{Sid (bob, 0, 0)}\",\"source\":\"camera\",\"subscribed\":true}}]}}],\"renderers\":[]}}", alice.SnapshotJson ());
	}

	[Fact]
	public void DisconnectLeavesAndReleasesRenderers ()
	{
		var (bob, events) = Join ("bob");
		bob.SetCameraEnabled (true, null);
		bob.CreateRenderer (App, "self", "bob", Sid (bob, 0, 0), true);
		bob.DisconnectAndRelease ();
		// Disconnect ends with a "disconnected" event. The snapshot then holds no identity, no
		// participants and no renderers, including the mirrored "self" renderer made just before.
		Assert.Equal ("disconnected", events.Seen [^1]);
		Assert.Equal ("{\"state\":\"disconnected\",\"localIdentity\":null,\"participants\":[],\"renderers\":[]}", bob.SnapshotJson ());
	}
}
