using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.ApplicationServices;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic.Devices;
namespace CrmPlugin.My
{
    [GeneratedCode("MyTemplate", "8.0.0.0")]
    [Microsoft.VisualBasic.HideModuleName()]
    [Microsoft.VisualBasic.CompilerServices.StandardModule()]
    internal sealed class MyProject
    {
        private static readonly ThreadSafeObjectProvider<MyComputer> m_ComputerObjectProvider = new ThreadSafeObjectProvider<MyComputer>();
        private static readonly ThreadSafeObjectProvider<MyApplication> m_AppObjectProvider = new ThreadSafeObjectProvider<MyApplication>();
        private static readonly ThreadSafeObjectProvider<User> m_UserObjectProvider = new ThreadSafeObjectProvider<User>();
        private static readonly ThreadSafeObjectProvider<MyWebServices> m_MyWebServicesObjectProvider = new ThreadSafeObjectProvider<MyWebServices>();
        [System.ComponentModel.Design.HelpKeyword("My.Computer")]
        internal static MyComputer Computer { [System.Diagnostics.DebuggerHidden()] get {   return m_ComputerObjectProvider.GetInstance; } }
        [System.ComponentModel.Design.HelpKeyword("My.Application")]
        internal static MyApplication Application { [System.Diagnostics.DebuggerHidden()] get {   return m_AppObjectProvider.GetInstance; } }
        [System.ComponentModel.Design.HelpKeyword("My.User")]
        internal static User User { [System.Diagnostics.DebuggerHidden()] get {   return m_UserObjectProvider.GetInstance; } }
        [System.ComponentModel.Design.HelpKeyword("My.WebServices")]
        internal static MyWebServices WebServices { [System.Diagnostics.DebuggerHidden()] get {   return m_MyWebServicesObjectProvider.GetInstance; } }
        [MyGroupCollection("System.Web.Services.Protocols.SoapHttpClientProtocol", "Create__Instance__", "Dispose__Instance__", "")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal sealed class MyWebServices
        {
            [System.Diagnostics.DebuggerHidden()]
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override bool Equals(object o)
            {
                return base.Equals(RuntimeHelpers.GetObjectValue(o));
            }
            [System.Diagnostics.DebuggerHidden()]
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
            [System.Diagnostics.DebuggerHidden()]
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal new Type GetType()
            {
                return typeof(MyProject.MyWebServices);
            }
            [EditorBrowsable(EditorBrowsableState.Never)]
            [System.Diagnostics.DebuggerHidden()]
            public override string ToString()
            {
                return base.ToString();
            }
            [System.Diagnostics.DebuggerHidden()]
            private static T Create__Instance__<T>(T instance) where T: new()
            {
                if (instance is null)
                {
                    return new T();
                }
                return instance;
            }
            [System.Diagnostics.DebuggerHidden()]
            private void Dispose__Instance__<T>(ref T instance)
            {
                instance = default;
            }
            [System.Diagnostics.DebuggerHidden()]
            [EditorBrowsable(EditorBrowsableState.Never)]
            public MyWebServices()
            {
            }
        }
        [ComVisible(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal sealed class ThreadSafeObjectProvider<T> where T : new()
        {
            internal T GetInstance
            {
                [System.Diagnostics.DebuggerHidden()]
                get
                {
                    var Value = m_Context.Value;
                    if (Value is null)
                    {
                        Value = new T();
                        m_Context.Value = Value;
                    }
                    return Value;
                }
            }
            [System.Diagnostics.DebuggerHidden()]
            [EditorBrowsable(EditorBrowsableState.Never)]
            public ThreadSafeObjectProvider()
            {
                m_Context = new Microsoft.VisualBasic.MyServices.Internal.ContextValue<T>();
            }
            private readonly Microsoft.VisualBasic.MyServices.Internal.ContextValue<T> m_Context;
        }
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    [GeneratedCode("MyTemplate", "8.0.0.0")]
    internal class MyApplication : ApplicationBase
    {
        public MyApplication()
        {
        }
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    [GeneratedCode("MyTemplate", "8.0.0.0")]
    internal class MyComputer : Computer
    {
        [System.Diagnostics.DebuggerHidden()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public MyComputer()
        {
        }
    }
}
