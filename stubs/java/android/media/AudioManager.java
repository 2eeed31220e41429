// Stand-in for android.media.AudioManager: an earpiece, a speaker, a microphone, and the call's output.
package android.media;

import java.util.*;

public class AudioManager {
	public static final int GET_DEVICES_INPUTS = 1, GET_DEVICES_OUTPUTS = 2;
	private final AudioDeviceInfo[] devices = {
		new AudioDeviceInfo(1, AudioDeviceInfo.TYPE_BUILTIN_EARPIECE),
		new AudioDeviceInfo(2, AudioDeviceInfo.TYPE_BUILTIN_SPEAKER),
		new AudioDeviceInfo(3, AudioDeviceInfo.TYPE_BUILTIN_MIC),
	};
	private volatile AudioDeviceInfo communicationDevice = devices[0];

	public AudioDeviceInfo[] getDevices(int flags) {
		List<AudioDeviceInfo> found = new ArrayList<>();
		for (AudioDeviceInfo d : devices)
			if ((flags & (d.isSource() ? GET_DEVICES_INPUTS : GET_DEVICES_OUTPUTS)) != 0) found.add(d);
		return found.toArray(new AudioDeviceInfo[0]);
	}

	public List<AudioDeviceInfo> getAvailableCommunicationDevices() { return List.of(getDevices(GET_DEVICES_OUTPUTS)); }

	public boolean setCommunicationDevice(AudioDeviceInfo device) {
		if (!getAvailableCommunicationDevices().contains(device)) return false;
		communicationDevice = device;
		return true;
	}

	public AudioDeviceInfo getCommunicationDevice() { return communicationDevice; }
}
