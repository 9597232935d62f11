using System;
using UnityEngine;

namespace BayatGames.SaveGamePro.Serialization.Types
{
    /// <summary>
    /// Serializes <see cref="SoftJointLimitSpring"/>.
    /// </summary>
    public class SaveGameType_SoftJointLimitSpring : SaveGameType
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
                return typeof( SoftJointLimitSpring );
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
            // A null value throws here because SoftJointLimitSpring is a struct and cannot be
            // unboxed from null.
            SoftJointLimitSpring customClass = ( SoftJointLimitSpring )value;
            // The keys "spring" and "damper" form the saved format and must stay identical to the
            // labels in Read.
            writer.WriteProperty( "spring", customClass.spring );
            writer.WriteProperty( "damper", customClass.damper );
        }

        /// <summary>
        /// Reads the data.
        /// </summary>
        /// <returns>The data.</returns>
        /// <param name="reader">Reader.</param>
        public override object Read( ISaveGameReader reader )
        {
            // A save missing either key yields zero for that field, for example a spring of zero
            // with the saved damper.
            SoftJointLimitSpring customClass = new SoftJointLimitSpring();
            foreach( string property in reader.Properties )
            {
                // Names are matched case-sensitively, so "Spring" would fall through and be
                // ignored.
                switch( property )
                {
                    case "spring":
                        customClass.spring = reader.ReadProperty<float>();
                        break;
                    case "damper":
                        customClass.damper = reader.ReadProperty<float>();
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
            // Reading into a boxed struct updates only that box, never a copy the caller already
            // holds.
            base.ReadInto( value, reader );
        }

        #endregion

    }
}
