/*
 * Saves and restores a RuntimeAnimatorController's name and hide flags as named properties. Write
 * stores both values. ReadInto copies the saved values onto a controller that already exists. Read
 * does not build a controller itself and returns whatever the base type's Read gives.
 */
using System;
using UnityEngine;

namespace BayatGames.SaveGamePro.Serialization.Types
{
    public class SaveGameType_RuntimeAnimatorController : SaveGameType
    {
        public override Type AssociatedType => typeof(RuntimeAnimatorController);

        public override void Write(object value, ISaveGameWriter writer)
        {
            RuntimeAnimatorController instance = (RuntimeAnimatorController)value;
            writer.WriteProperty("name", instance.name);
            writer.WriteProperty("hideFlags", instance.hideFlags);
        }

        public override object Read(ISaveGameReader reader)
        {
            return base.Read(reader);
        }

        public override void ReadInto(object value, ISaveGameReader reader)
        {
            RuntimeAnimatorController instance = (RuntimeAnimatorController)value;
            // Properties are applied in the order the reader yields them, and any name other than
            // these two is passed over by the switch.
            foreach (string property in reader.Properties)
            {
                switch (property)
                {
                    case "name":
                        instance.name = reader.ReadProperty<string>();
                        break;
                    case "hideFlags":
                        instance.hideFlags = reader.ReadProperty<HideFlags>();
                        break;
                }
            }
        }
    }
}
