// A stand-in for the Ixtetor.Galralin framework, which is not to be had: extra properties, state
// checkers, localizable strings and JSON as the reporting module uses them.
using System.Collections.Generic;
using System.Text.Json;
using Ixtetor.Galralin.Data;
using Ixtetor.Galralin.DependencyInjection;
using Ixtetor.Galralin.Modularity;

namespace Ixtetor.Galralin.Data
{
    public interface IHasExtraProperties
    {
        Dictionary<string, object> ExtraProperties { get; }
    }
}

namespace Ixtetor.Galralin.ObjectExtending
{
    public class ExtensibleObject : IHasExtraProperties
    {
        public Dictionary<string, object> ExtraProperties { get; protected set; } = new Dictionary<string, object>();
    }
}

namespace Ixtetor.Galralin.SimpleStateChecking
{
    public interface ISimpleStateChecker<TState>
        where TState : IHasSimpleStateCheckers<TState>
    {
    }

    public interface IHasSimpleStateCheckers<TState>
        where TState : IHasSimpleStateCheckers<TState>
    {
        List<ISimpleStateChecker<TState>> StateCheckers { get; }
    }
}

namespace Ixtetor.Galralin.Localization
{
    public interface ILocalizableString
    {
    }

    public class LocalizableString : ILocalizableString
    {
        public string Name { get; }

        public string ResourceName { get; }

        public LocalizableString(string name, string resourceName)
        {
            Name = name;
            ResourceName = resourceName;
        }

        public static LocalizableString Create(string name, string resourceName)
        {
            return new LocalizableString(name, resourceName);
        }
    }

    public class FixedLocalizableString : ILocalizableString
    {
        public string Value { get; }

        public FixedLocalizableString(string value)
        {
            Value = value;
        }
    }

    public class GalralinLocalizationAbstractionsModule : GalralinModule
    {
    }
}

namespace Ixtetor.Galralin.Json
{
    public interface IJsonSerializer
    {
        T Deserialize<T>(string jsonString, bool camelCase = true);
    }

    public class GalralinSystemTextJsonSerializer : IJsonSerializer, ITransientDependency
    {
        public T Deserialize<T>(string jsonString, bool camelCase = true)
        {
            var options = new JsonSerializerOptions();
            if (camelCase)
            {
                options.PropertyNamingPolicy = JsonNamingPolicy.CamelCase;
            }

            return JsonSerializer.Deserialize<T>(jsonString, options);
        }
    }

    public class GalralinJsonAbstractionsModule : GalralinModule
    {
    }
}
