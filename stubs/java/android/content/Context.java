// Stand-in for android.content.Context: the phone's context, whose one system service is its AudioManager.
package android.content;

import android.media.AudioManager;

public class Context {
	public static final String AUDIO_SERVICE = "audio";
	private static final AudioManager AUDIO = new AudioManager();

	public Object getSystemService(String name) {
		return AUDIO_SERVICE.equals(name) ? AUDIO : null;
	}
}
