// Stand-in for the LiveKit Android SDK (room, participants, track publications, video renderer) and for the
// LiveKit server: rooms live in memory in this JVM, and Rooms connected with tokens for the same room see each
// other. Camera and screen capture publish tracks with no media; the microphone captures a steady tone.
// Events are delivered on the thread whose call caused them.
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
	private final Map<String, Participant> remotes = new LinkedHashMap<>();
	private volatile Listener listener;
	private volatile AudioProcessor capturePostProcessor;
	private volatile AudioDeviceInfo audioInput; // the stand-in tone is the same from every input
	private volatile Participant local;
	private boolean autoSubscribe;
	private String name;

	public void setListener(Listener listener) { this.listener = listener; }

	/** Runs on each captured microphone frame before it is sent. */
	public void setCapturePostProcessor(AudioProcessor processor) { capturePostProcessor = processor; }

	public void setAudioInputDevice(AudioDeviceInfo device) { audioInput = device; }

	public Participant getLocalParticipant() { return local; }

	public List<Participant> getRemoteParticipants() {
		synchronized (SERVER) { return new ArrayList<>(remotes.values()); }
	}

	public Participant getParticipantByIdentity(String identity) {
		synchronized (SERVER) { return local != null && local.identity.equals(identity) ? local : remotes.get(identity); }
	}

	/** Joins the room that the access token grants: a JWT with the identity in "sub" and the room in "video.room". */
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
			local = new Participant(identity, this, null);
			emit("connected", null, null);
			List<Room> members = SERVER.computeIfAbsent(roomName, k -> new ArrayList<>());
			for (Room other : members) {
				join(other.local);
				other.join(local);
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
			for (Room other : members) other.emit("participantDisconnected", other.remotes.remove(local.identity), null);
			local = null;
			remotes.clear();
			emit("disconnected", null, null);
		}
	}

	private void join(Participant participant) {
		Participant remote = new Participant(participant.identity, this, participant);
		remotes.put(remote.identity, remote);
		emit("participantConnected", remote, null);
		for (TrackPublication track : participant.tracks.values()) published(remote, track);
	}

	private void published(Participant remote, TrackPublication track) {
		TrackPublication copy = new TrackPublication(track.sid, track.source, remote, autoSubscribe);
		remote.tracks.put(copy.sid, copy);
		emit("trackPublished", remote, copy);
		if (autoSubscribe) emit("trackSubscribed", remote, copy);
	}

	private void unpublished(Participant remote, String sid) {
		TrackPublication track = remote.tracks.remove(sid);
		if (track.subscribed) emit("trackUnsubscribed", remote, track);
		emit("trackUnpublished", remote, track);
	}

	private void emit(String type, Participant participant, TrackPublication publication) {
		Listener l = listener;
		if (l != null) l.onEvent(type, participant, publication);
	}

	/** Captures a frame of the microphone's 440 Hz tone, post-processes it and returns its RMS level. */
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
		private final Participant origin; // for a remote participant, the publisher's own local participant
		private final Map<String, TrackPublication> tracks = new LinkedHashMap<>();

		Participant(String identity, Room room, Participant origin) {
			this.identity = identity;
			this.room = room;
			this.origin = origin;
		}

		public TrackPublication getTrackPublication(String sid) {
			synchronized (SERVER) { return tracks.get(sid); }
		}

		public List<TrackPublication> getTrackPublications() {
			synchronized (SERVER) { return new ArrayList<>(tracks.values()); }
		}

		/** The level of this participant's microphone audio as this client sends or receives it. */
		public float getAudioLevel() {
			for (TrackPublication track : getTrackPublications())
				if (track.source.equals("microphone") && track.subscribed) return origin == null ? room.captureLevel() : origin.getAudioLevel();
			return 0;
		}

		/** Publishes or unpublishes the local track of a source: "camera", "microphone" or "screen_share". */
		public void setSourceEnabled(String source, boolean enabled) {
			synchronized (SERVER) {
				TrackPublication track = null;
				for (TrackPublication t : tracks.values()) if (t.source.equals(source)) track = t;
				if (enabled == (track != null)) return;
				if (enabled) {
					track = new TrackPublication("TR_" + ++lastSid, source, this, true);
					tracks.put(track.sid, track);
				} else {
					tracks.remove(track.sid);
				}
				for (Room other : SERVER.get(room.name)) {
					if (other == room) continue;
					if (enabled) other.published(other.remotes.get(identity), track);
					else other.unpublished(other.remotes.get(identity), track.sid);
				}
			}
		}
	}

	public static class TrackPublication {
		public final String sid, source;
		private final Participant participant;
		private volatile boolean subscribed;

		TrackPublication(String sid, String source, Participant participant, boolean subscribed) {
			this.sid = sid;
			this.source = source;
			this.participant = participant;
			this.subscribed = subscribed;
		}

		public boolean isSubscribed() { return subscribed; }

		public void setSubscribed(boolean subscribed) {
			synchronized (SERVER) {
				if (this.subscribed == subscribed) return;
				this.subscribed = subscribed;
				participant.room.emit(subscribed ? "trackSubscribed" : "trackUnsubscribed", participant, this);
			}
		}
	}

	/** The view that shows a video track; the stand-in tracks carry no frames to draw. */
	public static class VideoRenderer extends View {
		private volatile TrackPublication track;
		private final boolean mirror;

		public VideoRenderer(Context context, TrackPublication track, boolean mirror) {
			super(context);
			this.track = track;
			this.mirror = mirror;
		}

		public void release() { track = null; }
	}
}
