// Stand-in for android.view.View: a view that is never drawn, since there is no screen.
package android.view;

import android.content.Context;

public class View {
	public View(Context context) {
	}
}
