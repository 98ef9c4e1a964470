// Stand-in for the Boo.Lang runtime that Unity's script runtime ships: only the members the scripts call.
using System;

namespace Boo.Lang
{
    public interface ICallable
    {
        object Call(object[] args);
    }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static int UnboxInt32(object o)
        {
            return Convert.ToInt32(o);
        }
    }
}
