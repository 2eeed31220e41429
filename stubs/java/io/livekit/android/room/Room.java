// Stand-in for the LiveKit Android SDK and server: rooms live in this JVM. Camera and screen share carry no
// media; the microphone captures a steady tone. Events come on the thread whose call caused them.
package io.livekit.android.room;

import android.content.Context;
import android.media.AudioDeviceInfo;
import android.view.View;
import java.nio.charset.StandardCharsets;
import java.util.*;
import org.json.JSONObject;

public class Room {
	public interface Listener { void onEvent(String type, Participant participant, TrackPublication publication); }

	public interface AudioProcessor { void process(float[] frame); }

	private static final Map<String, List<Room>> SERVER = new HashMap<>();
	private static int lastSid;
	private final Set<String> subscriptions = new HashSet<>();
	private volatile Listener listener;
	private volatile AudioProcessor capturePostProcessor;
	private volatile AudioDeviceInfo audioInput;
	private volatile Participant local;
	private boolean autoSubscribe;
	private String name;

	public void setListener(Listener listener) { this.listener = listener; }

	public void setCapturePostProcessor(AudioProcessor processor) { capturePostProcessor = processor; }

	public void setAudioInputDevice(AudioDeviceInfo device) { audioInput = device; }

	public Participant getLocalParticipant() { return local; }

	public List<Participant> getRemoteParticipants() {
		List<Participant> remotes = new ArrayList<>();
		synchronized (SERVER) {
			if (local != null) for (Room other : SERVER.get(name)) if (other != this) remotes.add(other.local);
		}
		return remotes;
	}

	public Participant getParticipantByIdentity(String identity) {
		Participant me = local;
		if (me != null && me.identity.equals(identity)) return me;
		for (Participant p : getRemoteParticipants()) if (p.identity.equals(identity)) return p;
		return null;
	}

	/** Joins the room that the token, a JWT, grants: identity in "sub", room in "video.room". */
	public void connect(String url, String token, boolean autoSubscribe) {
		if (url == null || !url.matches("wss?://[^/?#\\s]+.*")) throw new IllegalArgumentException("invalid url: " + url);
		String identity, roomName;
		try {
			String[] parts = token.split("\\.", -1);
			if (parts.length != 3) throw new IllegalArgumentException();
			JSONObject claims = new JSONObject(new String(Base64.getUrlDecoder().decode(parts[1]), StandardCharsets.UTF_8));
			identity = claims.getString("sub");
			roomName = claims.getJSONObject("video").getString("room");
		} catch (Exception e) {
			throw new IllegalArgumentException("invalid access token");
		}
		synchronized (SERVER) {
			disconnect();
			this.autoSubscribe = autoSubscribe;
			name = roomName;
			local = new Participant(identity, this);
			emit("connected", null, null);
			List<Room> members = SERVER.computeIfAbsent(roomName, k -> new ArrayList<>());
			for (Room other : members) {
				joined(other.local);
				other.joined(local);
			}
			members.add(this);
		}
	}

	public void disconnect() {
		synchronized (SERVER) {
			if (local == null) return;
			List<Room> members = SERVER.get(name);
			members.remove(this);
			if (members.isEmpty()) SERVER.remove(name);
			for (Room other : members) other.emit("participantDisconnected", local, null);
			local = null;
			subscriptions.clear();
			emit("disconnected", null, null);
		}
	}

	private void joined(Participant participant) {
		emit("participantConnected", participant, null);
		for (TrackPublication track : participant.tracks.values()) published(track);
	}

	private void published(TrackPublication track) {
		emit("trackPublished", track.participant, track);
		if (autoSubscribe) setSubscribed(track, true);
	}

	public boolean isSubscribed(TrackPublication track) {
		synchronized (SERVER) { return track.participant == local || subscriptions.contains(track.sid); }
	}

	public void setSubscribed(TrackPublication track, boolean subscribed) {
		synchronized (SERVER) {
			if (subscribed ? subscriptions.add(track.sid) : subscriptions.remove(track.sid))
				emit(subscribed ? "trackSubscribed" : "trackUnsubscribed", track.participant, track);
		}
	}

	public float getAudioLevel(Participant participant) {
		for (TrackPublication track : participant.getTrackPublications())
			if (track.source.equals("microphone") && isSubscribed(track)) return participant.room.captureLevel();
		return 0;
	}

	private void emit(String type, Participant participant, TrackPublication publication) {
		Listener l = listener;
		if (l != null) l.onEvent(type, participant, publication);
	}

	// The RMS level of a post-processed frame of the microphone's 440 Hz tone.
	private float captureLevel() {
		float[] frame = new float[480];
		for (int i = 0; i < frame.length; i++) frame[i] = (float) (0.3 * Math.sin(2 * Math.PI * 440 * i / 48000.0));
		AudioProcessor processor = capturePostProcessor;
		if (processor != null) processor.process(frame);
		double sum = 0;
		for (float sample : frame) sum += sample * sample;
		return (float) Math.sqrt(sum / frame.length);
	}

	public static class Participant {
		public final String identity;
		private final Room room;
		private final Map<String, TrackPublication> tracks = new LinkedHashMap<>();

		Participant(String identity, Room room) { this.identity = identity; this.room = room; }

		public TrackPublication getTrackPublication(String sid) {
			synchronized (SERVER) { return tracks.get(sid); }
		}

		public List<TrackPublication> getTrackPublications() {
			synchronized (SERVER) { return new ArrayList<>(tracks.values()); }
		}

		/** Publishes or unpublishes the local track of a source: "camera", "microphone" or "screen_share". */
		public void setSourceEnabled(String source, boolean enabled) {
			synchronized (SERVER) {
				TrackPublication track = null;
				for (TrackPublication t : tracks.values()) if (t.source.equals(source)) track = t;
				if (enabled == (track != null)) return;
				if (enabled) tracks.put((track = new TrackPublication("TR_" + ++lastSid, source, this)).sid, track);
				else tracks.remove(track.sid);
				for (Room other : SERVER.get(room.name)) {
					if (other == room) continue;
					if (enabled) other.published(track);
					else {
						other.setSubscribed(track, false);
						other.emit("trackUnpublished", this, track);
					}
				}
			}
		}
	}

	public static class TrackPublication {
		public final String sid, source;
		private final Participant participant;

		TrackPublication(String sid, String source, Participant participant) { this.sid = sid; this.source = source; this.participant = participant; }
	}

	public static class VideoRenderer extends View {
		private volatile TrackPublication track;
		private final boolean mirror;

		public VideoRenderer(Context context, TrackPublication track, boolean mirror) { super(context); this.track = track; this.mirror = mirror; }

		public void release() { track = null; }
	}
}
