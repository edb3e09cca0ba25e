/*
 * Turns a message element into a list of promo product entries, one for each direct Sizes child,
 * in document order. Each entry holds a MealSelection built from that child, plus four optional
 * attributes copied as raw strings. An absent attribute leaves its field null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using SYROTO.Common;
using static SYROTO.Common.Constants;
using SYROTO.Common.Logging;
using SYROTO.NewPOS.Entities.Products;

namespace SYROTO.NewPOS.Events
{
    public class PromotionProductUpdateEventArgs : KioskEventArgs
    {
        public List<PromotionProductData> PromoProductList;

        public PromotionProductUpdateEventArgs(XElement messageXml)
        {
            this.PromoProductList = new List<PromotionProductData>();
            // Elements looks only at direct children, so Sizes elements nested deeper are ignored.
            // With no Sizes children the result is an empty list, not null.
            foreach (var eachProduct in messageXml.Elements("Sizes"))
            {
                var prodData = new PromotionProductData();
                prodData.ValueMeal = MealSelection.FromValueMeal(eachProduct, null, null);
                var SwappedCodeAtt = eachProduct.Attribute("SwappedCode");
                if (SwappedCodeAtt != null)
                    prodData.SwappedCode = SwappedCodeAtt.Value;
                var ModeAtt = eachProduct.Attribute("Mode");
                if (ModeAtt != null)
                    prodData.Mode = ModeAtt.Value;
                var StepAtt = eachProduct.Attribute("Step");
                if (StepAtt != null)
                    prodData.Step = StepAtt.Value;
                var SellSequenceAtt = eachProduct.Attribute("SellSequence");
                if (SellSequenceAtt != null)
                    prodData.SellSequence = SellSequenceAtt.Value;
                this.PromoProductList.Add(prodData);
            }
        }

        public class PromotionProductData
        {
            public string SwappedCode;
            public string Mode;
            public string Step;
            public MealSelection ValueMeal;
            public string SellSequence;
        }
    }

}
