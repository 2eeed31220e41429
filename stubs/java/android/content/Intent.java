// Stand-in for android.content.Intent, which the bridge takes as the screen-capture permission.
package android.content;

public class Intent {
}
