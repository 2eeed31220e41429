// Stand-in for android.app.Application: the app, which is its own Context.
package android.app;

public class Application extends android.content.Context {
}
