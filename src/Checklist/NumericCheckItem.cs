/*
 * A check item whose Value text must parse as a number, with optional rules that it be an integer
 * and not below zero. Validate yields at most one error, keyed by Label.
 */
using System;

namespace RMSLib.AppData.Checklist
{
    /// <summary>
    /// Reuse the Description property as the Numeric text.
    /// </summary>
    [Serializable]
    public class NumericCheckItem : CheckItem
    {
        public NumericCheckItem() { }

        public NumericCheckItem(String id, String label)
            : base(id, label)
        {

        }

        /// <summary>
        /// Requires an integer number. Otherwise, validation fails.
        /// </summary>
        public bool MustBeInteger
        {
            get;
            set;
        }
        /// <summary>
        /// Requires a non-negative number. Otherwise, validation fails.
        /// </summary>
        public bool MustBePositive
        {
            get;
            set;
        }

        public String Value
        {
            get;
            set;
        }

        public override ValidationResult Validate()
        {
            String message = null;
            float num;
            
            // IsMandatory is not consulted, so a null or empty Value fails parsing and always
            // produces an error. Parsing uses the current culture.
            if (!float.TryParse(Value, out num))
            {
                message = "Invalid numeric format.";
            }
            else if (num < 0 && MustBePositive)
            {
                message = "Please provide a positive number.";
            }

            int integer;
            // This check runs after the others and replaces their message; for "-2.5" with both
            // flags set, the positive-number message is overwritten by the integer one. Zero
            // passes MustBePositive.
            if (MustBeInteger && !int.TryParse(Value, out integer))
            {
                message = "Invalid numeric format (must be an integer).";
            }

            var result = new ValidationResult();

            if (message != null)
            {
                result.Add(ValidationResultType.Error, this.Label, message);
            }

            return result;
        }
    }
}
