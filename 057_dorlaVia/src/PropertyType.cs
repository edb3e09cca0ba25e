/*
 * Attribute marking a property as numeric, e-mail or phone input; every flag starts false.
 */
using System;

namespace dorlaVia
{
    public class PropertyType : Attribute
    {
        public bool isNumeric { get; set; }
        public bool isEmail { get; set; }
        public bool isTelNo { get; set; }

        public PropertyType() 
        {
            isNumeric = isEmail = isTelNo = false; 
        }
    }
}
