using System;

namespace TypeSwitching
{
    //Based off Switch Statement - So it's very similar
    internal static class TypeSwitch
    {
        public class CaseInfo
        {
            /// <summary>
            /// Default cases have no Target. IsDefault is tested first, so Target is never read for
            /// them.
            /// </summary>
            public bool IsDefault { get; set; }
            public Type Target { get; set; }
            public Action<object> Action { get; set; }
        }

        /// <summary>
        /// Runs the first case the runtime type is assignable to, then stops. Order matters: put
        /// derived types before base types, and Default last, since it matches anything. With no
        /// match nothing runs, and a null source throws on GetType.
        /// </summary>
        public static void Do(object source, params CaseInfo[] cases)
        {
            var type = source.GetType();
            foreach (var entry in cases)
            {
                if (entry.IsDefault || entry.Target.IsAssignableFrom(type))
                {
                    entry.Action(source);
                    break;
                }
            }
        }

        /// <summary>
        /// Matches on the Type itself, and the action receives the Type object, not an instance.
        /// </summary>
        public static void Do(Type source, params CaseInfo[] cases)
        {
            foreach (var entry in cases)
            {
                if (entry.IsDefault || entry.Target.IsAssignableFrom(source))
                {
                    entry.Action(source);
                    break;
                }
            }
        }
        //case matching any value assignable to the given type
        public static CaseInfo Case<T>(Action action)
        {
            return new CaseInfo()
            {
                Action = x => action(),
                Target = typeof(T)
            };
        }
        //case matching any value assignable to the given type, passing the value on
        public static CaseInfo Case<T>(Action<T> action)
        {
            return new CaseInfo()
            {
                Action = (x) => action((T)x),
                Target = typeof(T)
            };
        }
        //used as a default
        public static CaseInfo Default(Action action)
        {
            return new CaseInfo()
            {
                Action = x => action(),
                IsDefault = true
            };
        }
    }
}
