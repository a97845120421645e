/*
 * Both classes derive from MarshalByRefObject, so other application domains reach them by
 * reference. Each method sets the ref argument to 99, writes a reply string built from the input
 * to the out parameter, and raises DelegateDoEvent with the input when a handler is attached.
 */
using System;

namespace LorbeRio
{
    public delegate void DelegateDo(object obj);

    // Remotable Classes
    public class ClientSideProxiedClass : MarshalByRefObject
    {
        private int SomeInteger;
        public event DelegateDo DelegateDoEvent;

        public int DoSomething(string Str, ref int x, out string StrReturn)
        {
            x = 99;
            StrReturn = "this is a returned text=" + Str;
            if (DelegateDoEvent != null)
                DelegateDoEvent(Str);
            // x was just set to 99, so this always returns 166.
            return x + 67;
        }

        public int IntValue
        {
            get { return SomeInteger; }
            set { SomeInteger = value; }
        }
    }

    public class AnotherProxiedClass : MarshalByRefObject
    {
        public event DelegateDo DelegateDoEvent;

        public void DoSomething_01(string Str, ref int x, out string StrReturn)
        {
            x = 99;
            StrReturn = "DoSomething_01, " + Str;
            if (DelegateDoEvent != null)
                DelegateDoEvent(Str);
        }
    }
}
