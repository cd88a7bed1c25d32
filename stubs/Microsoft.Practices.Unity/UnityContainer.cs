// Stands in for Unity 4 (Microsoft.Practices.Unity): IUnityContainer, registrations, Resolve with parameter
// overrides, IsRegistered, InjectionConstructor and lifetime managers, handing the work on to Unity 5 (namespace Unity).
// Unity 4 builds a type through its [InjectionConstructor] constructor, else the one with the most parameters;
// Unity 5 picks the longest constructor it can resolve by itself, so this stand-in names Unity 4's choice to Unity 5.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using U = Unity;

namespace Microsoft.Practices.Unity
{
    [AttributeUsage(AttributeTargets.Constructor)]
    public sealed class InjectionConstructorAttribute : Attribute { }

    public abstract class InjectionMember
    {
        internal abstract U.Injection.InjectionMember ToUnity5();
    }

    public class InjectionConstructor : InjectionMember
    {
        private readonly object[] _parameterValues;
        public InjectionConstructor(params object[] parameterValues) { _parameterValues = parameterValues; }
        internal override U.Injection.InjectionMember ToUnity5()
            => new U.Injection.InjectionConstructor(_parameterValues.Select(InjectionParameter.Unwrap).ToArray());
    }

    public class InjectionParameter
    {
        internal readonly U.Injection.InjectionParameter Inner;
        public InjectionParameter(object parameterValue) { Inner = new U.Injection.InjectionParameter(parameterValue); }
        public InjectionParameter(Type parameterType, object parameterValue) { Inner = new U.Injection.InjectionParameter(parameterType, parameterValue); }
        internal static object Unwrap(object value) => value is InjectionParameter p ? p.Inner : value;
    }

    public abstract class LifetimeManager
    {
        internal abstract U.Lifetime.ITypeLifetimeManager ToUnity5();
    }

    public class ContainerControlledLifetimeManager : LifetimeManager
    {
        internal override U.Lifetime.ITypeLifetimeManager ToUnity5() => new U.Lifetime.ContainerControlledLifetimeManager();
    }

    public class TransientLifetimeManager : LifetimeManager
    {
        internal override U.Lifetime.ITypeLifetimeManager ToUnity5() => new U.Lifetime.TransientLifetimeManager();
    }

    public abstract class ResolverOverride
    {
        internal abstract IEnumerable<U.Resolution.ResolverOverride> ToUnity5();
    }

    public class ParameterOverride : ResolverOverride
    {
        private readonly string _name;
        private readonly object _value;
        public ParameterOverride(string parameterName, object parameterValue) { _name = parameterName; _value = parameterValue; }
        internal string Name => _name;
        internal override IEnumerable<U.Resolution.ResolverOverride> ToUnity5()
        {
            yield return new U.Resolution.ParameterOverride(_name, InjectionParameter.Unwrap(_value));
        }
    }

    public class ParameterOverrides : ResolverOverride, IEnumerable<ParameterOverride>
    {
        private readonly List<ParameterOverride> _items = new List<ParameterOverride>();
        public void Add(string parameterName, object parameterValue) => _items.Add(new ParameterOverride(parameterName, parameterValue));
        internal override IEnumerable<U.Resolution.ResolverOverride> ToUnity5() => _items.SelectMany(i => i.ToUnity5());
        public IEnumerator<ParameterOverride> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public interface IUnityContainer : IDisposable
    {
        IUnityContainer RegisterType(Type from, Type to, string name, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers);
        IUnityContainer RegisterInstance(Type t, string name, object instance, LifetimeManager lifetime);
        object Resolve(Type t, string name, params ResolverOverride[] resolverOverrides);
        bool IsRegistered(Type typeToCheck, string nameToCheck);
    }

    public class UnityContainer : IUnityContainer
    {
        private readonly U.IUnityContainer _inner;
        private readonly HashSet<Tuple<Type, string>> _choiceOnly = new HashSet<Tuple<Type, string>>();

        public UnityContainer()
        {
            _inner = new U.UnityContainer();
            _inner.RegisterInstance(typeof(IUnityContainer), null, this, new U.Lifetime.ExternallyControlledLifetimeManager());
        }

        public IUnityContainer RegisterType(Type from, Type to, string name, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers)
        {
            var target = to ?? from;
            lock (_choiceOnly) _choiceOnly.Remove(Tuple.Create(from, name));
            var members = injectionMembers.Select(m => m.ToUnity5()).ToList();
            if (!target.IsInterface && !target.IsAbstract && !members.OfType<U.Injection.InjectionConstructor>().Any())
            {
                var ctor = Unity4Constructor(target);
                if (ctor != null) members.Add(new U.Injection.InjectionConstructor(ctor.GetParameters().Select(p => p.ParameterType).ToArray()));
            }
            var lifetime = lifetimeManager?.ToUnity5();
            if (from != null && to != null && from != to) _inner.RegisterType(from, to, name, lifetime, members.ToArray());
            else _inner.RegisterType(null, target, name, lifetime, members.ToArray());
            return this;
        }

        public IUnityContainer RegisterInstance(Type t, string name, object instance, LifetimeManager lifetime)
        {
            lock (_choiceOnly) _choiceOnly.Remove(Tuple.Create(t, name));
            _inner.RegisterInstance(t, name, instance, (U.Lifetime.IInstanceLifetimeManager)(lifetime?.ToUnity5() ?? new U.Lifetime.ContainerControlledLifetimeManager()));
            return this;
        }

        public object Resolve(Type t, string name, params ResolverOverride[] resolverOverrides)
        {
            EnsureUnity4Choice(t, name);
            return _inner.Resolve(t, name, resolverOverrides.SelectMany(o => o.ToUnity5()).ToArray());
        }

        public bool IsRegistered(Type typeToCheck, string nameToCheck)
        {
            lock (_choiceOnly) return _inner.IsRegistered(typeToCheck, nameToCheck) && !_choiceOnly.Contains(Tuple.Create(typeToCheck, nameToCheck));
        }

        public void Dispose() => _inner.Dispose();

        /// <summary>An unregistered concrete type with several constructors is registered (transient) with Unity 4's
        /// constructor before it is built; IsRegistered still answers false for it, as in Unity 4.</summary>
        private void EnsureUnity4Choice(Type t, string name)
        {
            if (t.IsInterface || t.IsAbstract || t.IsPrimitive || t == typeof(string) || t.IsArray || t.ContainsGenericParameters
                || typeof(Delegate).IsAssignableFrom(t) || _inner.IsRegistered(t, name)) return;
            var ctor = Unity4Constructor(t);
            if (ctor == null) return;
            lock (_choiceOnly)
            {
                if (_inner.IsRegistered(t, name)) return;
                _choiceOnly.Add(Tuple.Create(t, name));
                _inner.RegisterType(null, t, name, null, new U.Injection.InjectionConstructor(ctor.GetParameters().Select(p => p.ParameterType).ToArray()));
            }
        }

        internal static ConstructorInfo Unity4Constructor(Type t)
        {
            var ctors = t.GetConstructors();
            var marked = ctors.Where(c => c.IsDefined(typeof(InjectionConstructorAttribute), false)).ToList();
            // When two or more constructors carry [InjectionConstructor], this stub ignores the
            // marks and falls through to the longest constructor, while Unity 4 throws
            // InvalidOperationException because it cannot choose between them.
            if (marked.Count == 1) return marked[0];
            if (ctors.Length <= 1) return null;
            // When several constructors share the greatest parameter count, this takes the first
            // of them in GetConstructors order, while Unity 4 throws InvalidOperationException
            // because it cannot choose between them.
            return ctors.OrderByDescending(c => c.GetParameters().Length).First();
        }
    }

    /// <summary>The Unity 4 extension methods the callers use (generic and short forms).</summary>
    public static class UnityContainerExtensions
    {
        public static IUnityContainer RegisterType<T>(this IUnityContainer c, params InjectionMember[] m) => c.RegisterType(typeof(T), null, null, null, m);
        public static IUnityContainer RegisterType<T>(this IUnityContainer c, LifetimeManager l, params InjectionMember[] m) => c.RegisterType(typeof(T), null, null, l, m);
        public static IUnityContainer RegisterType<T>(this IUnityContainer c, string name, LifetimeManager l, params InjectionMember[] m) => c.RegisterType(typeof(T), null, name, l, m);
        public static IUnityContainer RegisterType<TFrom, TTo>(this IUnityContainer c, params InjectionMember[] m) where TTo : TFrom => c.RegisterType(typeof(TFrom), typeof(TTo), null, null, m);
        public static IUnityContainer RegisterType<TFrom, TTo>(this IUnityContainer c, LifetimeManager l, params InjectionMember[] m) where TTo : TFrom => c.RegisterType(typeof(TFrom), typeof(TTo), null, l, m);
        public static IUnityContainer RegisterType<TFrom, TTo>(this IUnityContainer c, string name, LifetimeManager l, params InjectionMember[] m) where TTo : TFrom => c.RegisterType(typeof(TFrom), typeof(TTo), name, l, m);
        public static IUnityContainer RegisterType(this IUnityContainer c, Type t, params InjectionMember[] m) => c.RegisterType(t, null, null, null, m);
        public static IUnityContainer RegisterType(this IUnityContainer c, Type t, LifetimeManager l, params InjectionMember[] m) => c.RegisterType(t, null, null, l, m);
        public static IUnityContainer RegisterType(this IUnityContainer c, Type from, Type to, params InjectionMember[] m) => c.RegisterType(from, to, null, null, m);
        public static IUnityContainer RegisterType(this IUnityContainer c, Type from, Type to, LifetimeManager l, params InjectionMember[] m) => c.RegisterType(from, to, null, l, m);

        public static IUnityContainer RegisterInstance<T>(this IUnityContainer c, T instance) => c.RegisterInstance(typeof(T), null, instance, null);
        public static IUnityContainer RegisterInstance<T>(this IUnityContainer c, T instance, LifetimeManager l) => c.RegisterInstance(typeof(T), null, instance, l);
        public static IUnityContainer RegisterInstance<T>(this IUnityContainer c, string name, T instance) => c.RegisterInstance(typeof(T), name, instance, null);
        public static IUnityContainer RegisterInstance(this IUnityContainer c, Type t, object instance) => c.RegisterInstance(t, null, instance, null);
        public static IUnityContainer RegisterInstance(this IUnityContainer c, Type t, string name, object instance) => c.RegisterInstance(t, name, instance, null);

        public static T Resolve<T>(this IUnityContainer c, params ResolverOverride[] o) => (T)c.Resolve(typeof(T), null, o);
        public static T Resolve<T>(this IUnityContainer c, string name, params ResolverOverride[] o) => (T)c.Resolve(typeof(T), name, o);
        public static object Resolve(this IUnityContainer c, Type t, params ResolverOverride[] o) => c.Resolve(t, null, o);

        public static bool IsRegistered(this IUnityContainer c, Type t) => c.IsRegistered(t, null);
        public static bool IsRegistered<T>(this IUnityContainer c) => c.IsRegistered(typeof(T), null);
        public static bool IsRegistered<T>(this IUnityContainer c, string name) => c.IsRegistered(typeof(T), name);
    }
}

namespace Microsoft.Practices.ObjectBuilder2
{
    /// <summary>Stands in for Unity 4's ObjectBuilder2 namespace, which one file imports without using a type of it.</summary>
    internal static class NamespaceMarker { }
}
