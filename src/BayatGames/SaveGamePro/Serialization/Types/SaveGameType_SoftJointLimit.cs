/*
 * Converts a SoftJointLimit to and from named properties for the save system. Write stores the
 * limit, bounciness and contactDistance under fixed names, and Read rebuilds a new value by
 * matching those same names. ReadInto adds nothing of its own and defers to the base type.
 */
using System;
using UnityEngine;

namespace BayatGames.SaveGamePro.Serialization.Types
{
    /// <summary>
    /// Serializes <see cref="SoftJointLimit"/>.
    /// </summary>
    public class SaveGameType_SoftJointLimit : SaveGameType
    {

        #region Properties

        /// <summary>
        /// The associated type.
        /// </summary>
        /// <value>The associated type.</value>
        public override Type AssociatedType
        {
            get
            {
                return typeof( SoftJointLimit );
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Writes the data.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="writer">Writer.</param>
        public override void Write( object value, ISaveGameWriter writer )
        {
            // Unboxing cast, so a null value or a value of any other type throws here.
            SoftJointLimit customClass = ( SoftJointLimit )value;
            // These names must match the case labels in Read exactly, or the field is left at its
            // default when loading.
            writer.WriteProperty( "limit", customClass.limit );
            writer.WriteProperty( "bounciness", customClass.bounciness );
            writer.WriteProperty( "contactDistance", customClass.contactDistance );
        }

        /// <summary>
        /// Reads the data.
        /// </summary>
        /// <returns>The data.</returns>
        /// <param name="reader">Reader.</param>
        public override object Read( ISaveGameReader reader )
        {
            // Read starts from a default struct, so any property missing from the stored data
            // stays zero.
            SoftJointLimit customClass = new SoftJointLimit();
            foreach( string property in reader.Properties )
            {
                // Names not listed fall through the switch without any ReadProperty call.
                switch( property )
                {
                    case "limit":
                        // Each case picks its field by name, so the order of properties in the
                        // stored data does not matter.
                        customClass.limit = reader.ReadProperty<float>();
                        break;
                    case "bounciness":
                        customClass.bounciness = reader.ReadProperty<float>();
                        break;
                    case "contactDistance":
                        customClass.contactDistance = reader.ReadProperty<float>();
                        break;
                }
            }
            return customClass;
        }

        /// <summary>
        /// Reads data into an already instantiated Object.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="reader"></param>
        public override void ReadInto( object value, ISaveGameReader reader )
        {
            // No type-specific handling here; the base implementation does all the work.
            base.ReadInto( value, reader );
        }

        #endregion

    }
}
