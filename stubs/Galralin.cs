// A stand-in for the Ixtetor.Galralin framework, which is not to be had: the general helpers that
// the reporting module calls.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Ixtetor.Galralin
{
    public static class Check
    {
        public static T NotNull<T>(T value, string parameterName)
        {
            if (value == null)
            {
                throw new ArgumentNullException(parameterName);
            }

            return value;
        }
    }

    public class GalralinException : Exception
    {
        public GalralinException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Runs the action with the state when disposed.
    /// </summary>
    public class DisposeAction<T> : IDisposable
    {
        private readonly Action<T> _action;
        private readonly T _state;

        public DisposeAction(Action<T> action, T state)
        {
            _action = action;
            _state = state;
        }

        public void Dispose()
        {
            _action(_state);
        }
    }

    public static class GalralinStringExtensions
    {
        /// <summary>
        /// Removes the first of the given prefixes that the string starts with.
        /// </summary>
        public static string RemovePreFix(this string str, params string[] preFixes)
        {
            foreach (var preFix in preFixes)
            {
                if (str.StartsWith(preFix, StringComparison.Ordinal))
                {
                    return str.Substring(preFix.Length);
                }
            }

            return str;
        }
    }

    public static class GalralinStreamExtensions
    {
        public static async Task<byte[]> GetAllBytesAsync(this Stream stream, CancellationToken cancellationToken = default)
        {
            using (var memoryStream = new MemoryStream())
            {
                await stream.CopyToAsync(memoryStream, cancellationToken);
                return memoryStream.ToArray();
            }
        }
    }
}

namespace Ixtetor.Galralin.Threading
{
    public static class AsyncHelper
    {
        /// <summary>
        /// Runs the function on the thread pool and waits for its result.
        /// </summary>
        public static TResult RunSync<TResult>(Func<Task<TResult>> func)
        {
            return Task.Run(func).GetAwaiter().GetResult();
        }
    }
}

namespace Ixtetor.Galralin.Reflection
{
    public static class ReflectionHelper
    {
        /// <summary>
        /// True when the type, one of its base types or one of its interfaces is built from the
        /// open generic type.
        /// </summary>
        public static bool IsAssignableToGenericType(Type givenType, Type genericType)
        {
            for (var type = givenType; type != null; type = type.BaseType)
            {
                if (IsBuiltFrom(type, genericType))
                {
                    return true;
                }
            }

            foreach (var interfaceType in givenType.GetInterfaces())
            {
                if (IsBuiltFrom(interfaceType, genericType))
                {
                    return true;
                }
            }

            return false;
        }

        private static bool IsBuiltFrom(Type type, Type genericType)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == genericType;
        }
    }
}
