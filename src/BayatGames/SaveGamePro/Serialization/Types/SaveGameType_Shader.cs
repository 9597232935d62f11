using System;
using UnityEngine;

namespace BayatGames.SaveGamePro.Serialization.Types
{
    public class SaveGameType_Shader : SaveGameType
    {
        public override Type AssociatedType => typeof(Shader);

        /// <summary>
        /// Name is written first because Read consumes the first property as the lookup key.
        /// </summary>
        public override void Write(object value, ISaveGameWriter writer)
        {
            Shader instance = (Shader)value;
            writer.WriteProperty("name", instance.name);
            writer.WriteProperty("maximumLOD", instance.maximumLOD);
            writer.WriteProperty("hideFlags", instance.hideFlags);
        }

        public override object Read(ISaveGameReader reader)
        {
            // The shader is not built from the save; it is looked up again by its saved name
            // through Shader.Find, which returns null when no loaded shader has that name; the load
            // then gives null.
            Shader instance = Shader.Find(reader.ReadProperty<string>());
            if (instance != null) ReadInto(instance, reader);
            return instance;
        }

        public override void ReadInto(object value, ISaveGameReader reader)
        {
            Shader instance = (Shader)value;
            // Applies whichever properties remain; unknown names are ignored and missing ones keep
            // the found shader's current values.
            foreach (string property in reader.Properties)
            {
                switch (property)
                {
                    case "name":
                        instance.name = reader.ReadProperty<string>();
                        break;
                    case "maximumLOD":
                        instance.maximumLOD = reader.ReadProperty<int>();
                        break;
                    case "hideFlags":
                        instance.hideFlags = reader.ReadProperty<HideFlags>();
                        break;
                }
            }
        }
    }
}
