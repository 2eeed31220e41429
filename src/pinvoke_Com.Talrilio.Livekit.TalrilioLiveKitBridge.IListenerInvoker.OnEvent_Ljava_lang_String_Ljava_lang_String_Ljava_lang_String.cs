using System;

// Pinvoke callback for: Com.Talrilio.Livekit.TalrilioLiveKitBridge.IListenerInvoker.OnEvent(System.String, System.String, System.String)
internal delegate void _JniMarshal_PPLLL_V (IntPtr jnienv, IntPtr klass, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2);
