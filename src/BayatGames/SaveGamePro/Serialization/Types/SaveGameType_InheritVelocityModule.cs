/*
 * Converts Unity's particle-system inherit-velocity module to and from named save-game properties.
 * Write emits four named properties from the module, and Read walks the names the reader reports,
 * assigning each recognized one onto a new module value that it returns. Because Read matches by
 * name, the stored order of properties does not matter. ReadInto adds nothing of its own and
 * defers to the base type.
 */
namespace BayatGames.SaveGamePro.Serialization.Types
{
    public class SaveGameType_InheritVelocityModule : SaveGameType
    {
        #region Properties

        public override System.Type AssociatedType
        {
            get
            {
                return typeof(UnityEngine.ParticleSystem.InheritVelocityModule);
            }
        }

        #endregion Properties

        #region Methods

        public override void Write(object value, ISaveGameWriter writer)
        {
            // A value of any other type makes this cast throw.
            UnityEngine.ParticleSystem.InheritVelocityModule module = (UnityEngine.ParticleSystem.InheritVelocityModule)value;
            // These property names must match the case labels in Read exactly, or the stored value
            // is not restored on load.
            writer.WriteProperty("enabled", module.enabled);
            writer.WriteProperty("mode", module.mode);
            writer.WriteProperty("curve", module.curve);
            writer.WriteProperty("curveMultiplier", module.curveMultiplier);
        }

        public override object Read(ISaveGameReader reader)
        {
            UnityEngine.ParticleSystem.InheritVelocityModule module = new UnityEngine.ParticleSystem.InheritVelocityModule();
            foreach (string property in reader.Properties)
            {
                // Names with no matching case are skipped, so a property absent from the data
                // leaves that field at the new module's default.
                switch (property)
                {
                    case "enabled":
                        module.enabled = reader.ReadProperty<bool>();
                        break;
                    case "mode":
                        module.mode = reader.ReadProperty<UnityEngine.ParticleSystemInheritVelocityMode>();
                        break;
                    case "curve":
                        module.curve = reader.ReadProperty<UnityEngine.ParticleSystem.MinMaxCurve>();
                        break;
                    case "curveMultiplier":
                        module.curveMultiplier = reader.ReadProperty<float>();
                        break;
                }
            }
            return module;
        }

        public override void ReadInto(object value, ISaveGameReader reader)
        {
            // No module-specific handling here; whatever the base ReadInto does applies unchanged.
            base.ReadInto(value, reader);
        }

        #endregion Methods
    }
}
