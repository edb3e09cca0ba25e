/*
 * Plain data holder for a discount: operation, value, texts and discount type.
 */
using System;

namespace dorlaVia
{
    public class Discount
    {
        public int Operation { get; set; }
        public int Value { get; set; }
        public string Text { get; set; } //Comment
        public string SubText { get; set; } //Sub Comment
        public DiscountTypes Type { get; set; }

    }
}
