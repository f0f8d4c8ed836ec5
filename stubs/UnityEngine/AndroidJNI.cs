// Stand-in for the Unity 3 engine (UnityEngine.dll): AndroidJNI, jvalue, AndroidJavaClass and
// AndroidJavaObject. Java classes resolve to the stand-ins of stubs/Android by their last name segment, and
// methods are called there by name. As on the phone, where each frame runs inside one native call, a local
// reference (FindClass, GetStaticObjectField) lasts until the frame ends; NewGlobalRef makes one that stays.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public struct jvalue
    {
        public int i;
    }

    public static class AndroidJNI
    {
        private static Dictionary<IntPtr, object> locals = new Dictionary<IntPtr, object>();
        private static Dictionary<IntPtr, object> globals = new Dictionary<IntPtr, object>();
        private static int count;

        private static IntPtr Ref(object o, Dictionary<IntPtr, object> table)
        {
            IntPtr handle = new IntPtr(++count);
            table[handle] = o;
            return handle;
        }

        private static object Deref(IntPtr handle)
        {
            object o;
            if (!locals.TryGetValue(handle, out o) && !globals.TryGetValue(handle, out o))
            {
                throw new InvalidOperationException("JNI ERROR (app bug): accessed stale local reference " + handle);
            }
            return o;
        }

        internal static void EndFrame()
        {
            locals.Clear();
        }

        public static IntPtr NewGlobalRef(IntPtr obj)
        {
            return Ref(Deref(obj), globals);
        }

        internal static Type Class(string name)
        {
            return typeof(AndroidJNI).Assembly.GetType(name.Substring(name.LastIndexOfAny(new char[] { '/', '.' }) + 1));
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                return null;
            }
        }

        /// <summary>
        /// Always returns 0 and attaches nothing in this stub; Unity's AndroidJNI attaches the
        /// calling thread to the Java VM.
        /// </summary>
        public static int AttachCurrentThread()
        {
            return 0;
        }

        public static IntPtr FindClass(string name)
        {
            return Ref(Class(name), locals);
        }

        public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig)
        {
            return Ref(((Type)Deref(clazz)).GetField(name), globals);
        }

        public static IntPtr GetStaticObjectField(IntPtr clazz, IntPtr fieldID)
        {
            return Ref(((FieldInfo)Deref(fieldID)).GetValue(null), locals);
        }

        public static IntPtr GetMethodID(IntPtr clazz, string name, string sig)
        {
            // The signature is ignored and the method is found by name alone in this stub, whereas
            // JNI picks the method matching both name and signature.
            return Ref(((Type)Deref(clazz)).GetMethod(name), globals);
        }

        public static bool IsInstanceOf(IntPtr obj, IntPtr clazz)
        {
            return ((Type)Deref(clazz)).IsInstanceOfType(Deref(obj));
        }

        public static void CallVoidMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
        {
            // Only the first jvalue's int is passed, whatever the method takes; JNI passes every
            // argument in the array with its own type.
            Call(Deref(obj), (MethodInfo)Deref(methodID), new object[] { args[0].i });
        }

        public static bool CallBooleanMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
        {
            return (bool)Call(Deref(obj), (MethodInfo)Deref(methodID), new object[] { args[0].i });
        }
    }

    public class AndroidJavaObject
    {
        internal object target;

        public void Call(string methodName, params object[] args)
        {
            AndroidJNI.Call(target, target.GetType().GetMethod(methodName), args);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        private Type type;

        public AndroidJavaClass(string className)
        {
            type = AndroidJNI.Class(className);
        }

        public T GetStatic<T>(string fieldName)
        {
            AndroidJavaObject o = new AndroidJavaObject();
            o.target = type.GetField(fieldName).GetValue(null);
            return (T)(object)o;
        }
    }
}
