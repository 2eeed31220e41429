// Stand-in for the Java side of the .NET for Android runtime: the Java object of a managed object that
// implements Java interfaces. A call of an interface method goes to the managed object through call.
package mono.android;

import java.lang.reflect.*;

public final class ManagedPeer implements InvocationHandler {
	/** interfaces: the JNI names of the Java interfaces, separated by commas. */
	public static Object create(String interfaces) throws ClassNotFoundException {
		String[] names = interfaces.split(",");
		Class<?>[] types = new Class<?>[names.length];
		for (int i = 0; i < names.length; i++) types[i] = Class.forName(names[i].replace('/', '.'));
		return Proxy.newProxyInstance(ManagedPeer.class.getClassLoader(), types, new ManagedPeer());
	}

	@Override
	public Object invoke(Object proxy, Method method, Object[] args) {
		if (method.getDeclaringClass() != Object.class) call(proxy, method.getName(), args == null ? new Object[0] : args);
		else if (method.getName().equals("equals")) return proxy == args[0];
		else return method.getName().equals("hashCode") ? System.identityHashCode(proxy) : "ManagedPeer@" + System.identityHashCode(proxy);
		return null;
	}

	private static native void call(Object peer, String method, Object[] args);
}
