// Stand-in for Zenject: factory interfaces and the placeholder factories that BindFactory fills in.
using System;
using System.Collections.Generic;

namespace Zenject
{
    public interface IFactory<TValue>
    {
        TValue Create();
    }

    public interface IFactory<TParam1, TParam2, TValue>
    {
        TValue Create(TParam1 param1, TParam2 param2);
    }

    public abstract class PlaceholderFactoryBase
    {
        internal Func<List<ExtraArg>, object> creator;

        internal object CreateWith(params (Type type, object value)[] args)
        {
            if (creator == null) throw new ZenjectException($"'{GetType()}' was not made by a container: bind it with BindFactory");
            var list = new List<ExtraArg>();
            foreach (var (type, value) in args) list.Add(new ExtraArg { Type = type, Value = value });
            return creator(list);
        }
    }

    public class PlaceholderFactory<TValue> : PlaceholderFactoryBase, IFactory<TValue>
    {
        public virtual TValue Create() => (TValue)CreateWith();
    }

    /// <summary>
    /// Zenject's class has Create(param) and implements IFactory; this stub has neither, so it
    /// cannot make objects.
    /// </summary>
    public class PlaceholderFactory<TParam1, TValue> : PlaceholderFactoryBase
    {
    }

    public class PlaceholderFactory<TParam1, TParam2, TParam3, TValue> : PlaceholderFactoryBase
    {
    }

    public class Factory<TValue> : PlaceholderFactory<TValue> { }
}
