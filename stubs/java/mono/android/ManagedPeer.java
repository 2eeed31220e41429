// Stand-in for the .NET for Android runtime's Java side: the Java peer of a managed object, whose calls go to it.
package mono.android;

import java.lang.reflect.*;

public final class ManagedPeer implements InvocationHandler {
	/** interfaces: JNI names, separated by commas. */
	public static Object create(String interfaces) throws ClassNotFoundException {
		String[] names = interfaces.split(",");
		Class<?>[] types = new Class<?>[names.length];
		for (int i = 0; i < names.length; i++) types[i] = Class.forName(names[i].replace('/', '.'));
		return Proxy.newProxyInstance(ManagedPeer.class.getClassLoader(), types, new ManagedPeer());
	}

	@Override
	public Object invoke(Object proxy, Method method, Object[] args) throws ReflectiveOperationException {
		if (method.getDeclaringClass() == Object.class) return method.invoke(this, args);
		String error = call(proxy, method.getName(), args == null ? new Object[0] : args);
		if (error != null) throw new RuntimeException(error);
		return null;
	}

	/** Returns the message of what the managed method threw, or null. */
	private static native String call(Object peer, String method, Object[] args);
}
