using System;

// Pinvoke callback for: Com.Talrilio.Livekit.TalrilioLiveKitBridge.IResultCallbackInvoker.OnResult(System.Boolean, System.String)
internal delegate void _JniMarshal_PPZL_V (IntPtr jnienv, IntPtr klass, bool p0, IntPtr native_p1);
