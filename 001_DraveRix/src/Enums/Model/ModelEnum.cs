/*
 * Base for class-based enumerations: each instance carries a Name and an Ordinal, prints as its
 * Name, and takes its equality from a hash fixed at construction.
 */
using System;
using System.Text;

namespace DraveRix.Enums.Model
{
    public abstract class ModelEnum
    {

        public int Ordinal { get; protected set; }
        public string Name { get; protected set; }

        protected readonly int _hashCode = 0;

        protected ModelEnum(string name, int ordinal)
        {
            this.Name = name;
            this.Ordinal = ordinal;

            var sb = new StringBuilder();
            sb.Append(this.GetType().ToString()).Append(".").
                Append(this.Name).Append(".").Append(this.Ordinal);
            // The hash comes from the runtime type, name and ordinal, e.g.
            // "DraveRix.Enums.Model.MarketID.HKEX.0".
            this._hashCode = sb.ToString().GetHashCode();
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Two ModelEnums are equal when their stored hashes match; the hashed text includes the
        /// runtime type, so different subclasses hash different strings even with equal name and
        /// ordinal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj != null && obj is ModelEnum
                && this.GetHashCode() == obj.GetHashCode();
        }

        public override int GetHashCode()
        {
            return _hashCode;
        }
    }
}
