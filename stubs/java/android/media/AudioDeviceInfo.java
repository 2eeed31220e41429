// Stand-in for android.media.AudioDeviceInfo: one of the phone's audio devices.
package android.media;

public final class AudioDeviceInfo {
	public static final int TYPE_BUILTIN_EARPIECE = 1, TYPE_BUILTIN_SPEAKER = 2, TYPE_BUILTIN_MIC = 15;
	private final int id, type;

	AudioDeviceInfo(int id, int type) { this.id = id; this.type = type; }

	public int getId() { return id; }

	public int getType() { return type; }

	public boolean isSource() { return type == TYPE_BUILTIN_MIC; }

	public CharSequence getProductName() { return "Phone"; }
}
