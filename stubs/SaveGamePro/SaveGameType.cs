// Stand-in for SaveGamePro's custom type contract: a subclass names the type it saves and writes and
// reads its properties by name.
using System;
using System.Collections.Generic;

namespace BayatGames.SaveGamePro.Serialization
{
    public interface ISaveGameWriter
    {
        void WriteProperty<T>(string identifier, T value);
    }

    public interface ISaveGameReader
    {
        IEnumerable<string> Properties { get; }
        T ReadProperty<T>();
    }
}

namespace BayatGames.SaveGamePro.Serialization.Types
{
    public abstract class SaveGameType
    {
        public abstract Type AssociatedType { get; }
        public abstract void Write(object value, ISaveGameWriter writer);

        public virtual object Read(ISaveGameReader reader)
        {
            object value = Activator.CreateInstance(AssociatedType, true);
            ReadInto(value, reader);
            return value;
        }

        /// <summary>The base reads nothing: the saved properties are passed over.</summary>
        public virtual void ReadInto(object value, ISaveGameReader reader)
        {
            foreach (string property in reader.Properties) { }
        }
    }
}
