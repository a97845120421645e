/*
 * Serializable holder pairing any object with a count that starts at 1.
 */
using System;

namespace LorbeRio
{
    [Serializable]
    public class EchoObject
    {
        public object Obj;
        public int BounceCnt = 1;
    }
}
