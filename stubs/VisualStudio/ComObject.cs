// Stands in for the IDE's COM objects (the EnvDTE and shell interop interfaces): an object of the
// interface T whose members that the project calls are given by name (a property getter is
// "get_Name"), each as a function of the call's arguments that returns the result and sets the out
// arguments in place; every other member throws NotImplementedException.
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace VisualStudio
{
    public class Members : Dictionary<string, Func<object[], object>>
    {
    }

    public class ComObject<T> : RealProxy
    {
        private readonly Members members;

        private ComObject(Members members) : base(typeof(T))
        {
            this.members = members;
        }

        public static T Create(Members members)
        {
            return (T)new ComObject<T>(members).GetTransparentProxy();
        }

        public override IMessage Invoke(IMessage message)
        {
            IMethodCallMessage call = (IMethodCallMessage)message;
            Func<object[], object> member;
            if (!members.TryGetValue(call.MethodName, out member))
            {
                return new ReturnMessage(new NotImplementedException(typeof(T).Name + "." + call.MethodName), call);
            }
            object[] args = call.Args;
            object result = member(args);
            return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
        }
    }
}
