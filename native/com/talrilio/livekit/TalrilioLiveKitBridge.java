package com.talrilio.livekit;

import android.content.Context;
import android.content.Intent;
import android.media.AudioDeviceInfo;
import android.media.AudioManager;
import android.view.View;
import io.livekit.android.room.Room;
import java.util.*;
import org.json.*;

public final class TalrilioLiveKitBridge {
	public interface Listener { void onEvent(String type, String participantIdentity, String trackSid); }

	public interface ResultCallback { void onResult(boolean success, String error); }

	private static volatile boolean voiceGate;
	private static volatile float voiceGateThreshold;
	private final Room room = new Room();
	private final AudioManager audioManager;
	private final Map<String, Room.VideoRenderer> renderers = Collections.synchronizedMap(new LinkedHashMap<>());

	public TalrilioLiveKitBridge(Context context, boolean speakerphone) {
		audioManager = (AudioManager) context.getSystemService(Context.AUDIO_SERVICE);
		room.setCapturePostProcessor(TalrilioLiveKitBridge::gate);
		selectAudioDevice(speakerphone ? "speaker" : "earpiece", null);
	}

	/** While the gate is on, captured microphone frames whose RMS level is below the threshold are silenced. */
	public static void setVoiceGate(boolean enabled, float threshold) {
		voiceGateThreshold = threshold;
		voiceGate = enabled;
	}

	private static void gate(float[] frame) {
		double sum = 0;
		for (float sample : frame) sum += sample * sample;
		if (voiceGate && Math.sqrt(sum / frame.length) < voiceGateThreshold) Arrays.fill(frame, 0);
	}

	public void startEvents(Listener listener) {
		room.setListener(listener == null ? null : (type, participant, track) ->
			listener.onEvent(type, participant == null ? null : participant.identity, track == null ? null : track.sid));
	}

	public void connect(String url, String token, boolean autoSubscribe, ResultCallback callback) {
		String error = null;
		try {
			room.connect(url, token, autoSubscribe);
		} catch (IllegalArgumentException e) {
			error = e.getMessage();
		}
		reply(callback, error == null, error);
	}

	public String localIdentity() {
		Room.Participant local = room.getLocalParticipant();
		return local == null ? null : local.identity;
	}

	public void setMicrophoneEnabled(boolean enabled, ResultCallback callback) { publish("microphone", enabled, callback); }

	public void setCameraEnabled(boolean enabled, ResultCallback callback) { publish("camera", enabled, callback); }

	public void setScreenShareEnabled(boolean enabled, Intent permissionData, ResultCallback callback) {
		if (enabled && permissionData == null) reply(callback, false, "screen share needs the MediaProjection permission Intent");
		else publish("screen_share", enabled, callback);
	}

	private void publish(String source, boolean enabled, ResultCallback callback) {
		Room.Participant local = room.getLocalParticipant();
		if (local != null) local.setSourceEnabled(source, enabled);
		reply(callback, local != null, local != null ? null : "not connected");
	}

	private static void reply(ResultCallback callback, boolean success, String error) {
		if (callback != null) callback.onResult(success, error);
	}

	private Room.TrackPublication track(String participantIdentity, String trackSid, boolean remoteOnly) {
		Room.Participant participant = room.getParticipantByIdentity(participantIdentity);
		if (participant == null || remoteOnly && participant == room.getLocalParticipant()) return null;
		return participant.getTrackPublication(trackSid);
	}

	public boolean setSubscribed(String participantIdentity, String trackSid, boolean subscribed) {
		Room.TrackPublication track = track(participantIdentity, trackSid, true);
		if (track != null) room.setSubscribed(track, subscribed);
		return track != null;
	}

	/** A view of the video track, kept under rendererId; null when there is no such track to show. */
	public View createRenderer(Context context, String rendererId, String participantIdentity, String trackSid, boolean mirror) {
		Room.TrackPublication track = track(participantIdentity, trackSid, false);
		if (track == null || track.source.equals("microphone") || !room.isSubscribed(track)) return null;
		Room.VideoRenderer renderer = new Room.VideoRenderer(context, track, mirror);
		Room.VideoRenderer replaced = renderers.put(rendererId, renderer);
		if (replaced != null) replaced.release();
		return renderer;
	}

	public void releaseRenderer(String rendererId) {
		Room.VideoRenderer renderer = renderers.remove(rendererId);
		if (renderer != null) renderer.release();
	}

	public void releaseAllRenderers() {
		synchronized (renderers) {
			for (Room.VideoRenderer renderer : renderers.values()) renderer.release();
			renderers.clear();
		}
	}

	private static String typeName(AudioDeviceInfo device) {
		int type = device.getType();
		return type == AudioDeviceInfo.TYPE_BUILTIN_EARPIECE ? "earpiece" : type == AudioDeviceInfo.TYPE_BUILTIN_SPEAKER ? "speaker" : "other";
	}

	public String audioDevicesJson() throws JSONException {
		JSONArray devices = new JSONArray();
		AudioDeviceInfo selected = audioManager.getCommunicationDevice();
		for (AudioDeviceInfo d : audioManager.getAvailableCommunicationDevices())
			devices.put(new JSONObject().put("id", d.getId()).put("type", typeName(d))
				.put("name", d.getProductName().toString()).put("selected", d.equals(selected)));
		return devices.toString();
	}

	public boolean selectAudioDevice(String type, String name) {
		for (AudioDeviceInfo d : audioManager.getAvailableCommunicationDevices())
			if (typeName(d).equals(type) && (name == null || name.equals(d.getProductName().toString())))
				return audioManager.setCommunicationDevice(d);
		return false;
	}

	public boolean setPreferredInputDevice(AudioDeviceInfo device) {
		if (device != null && !device.isSource()) return false;
		room.setAudioInputDevice(device);
		return true;
	}

	public String snapshotJson() throws JSONException {
		Room.Participant local = room.getLocalParticipant();
		JSONArray participants = new JSONArray();
		if (local != null) {
			participants.put(participantJson(local, true));
			for (Room.Participant p : room.getRemoteParticipants()) participants.put(participantJson(p, false));
		}
		JSONArray ids;
		synchronized (renderers) { ids = new JSONArray(renderers.keySet()); }
		return new JSONObject().put("state", local == null ? "disconnected" : "connected")
			.put("localIdentity", local == null ? JSONObject.NULL : local.identity)
			.put("participants", participants).put("renderers", ids).toString();
	}

	private JSONObject participantJson(Room.Participant participant, boolean local) throws JSONException {
		JSONArray tracks = new JSONArray();
		for (Room.TrackPublication t : participant.getTrackPublications())
			tracks.put(new JSONObject().put("sid", t.sid).put("source", t.source).put("subscribed", room.isSubscribed(t)));
		return new JSONObject().put("identity", participant.identity).put("local", local)
			.put("audioLevel", room.getAudioLevel(participant)).put("tracks", tracks);
	}

	public void disconnectAndRelease() {
		releaseAllRenderers();
		room.disconnect();
	}
}
