/*
 * A serializable request and reply for tagging products. The dialog sends a mode and a list of
 * items, and the reply returns a command with an item list. Each item carries an index, a name,
 * IsSc, IsPwd and IsGroupBundle flags, and Sc and Pwd counts with limits.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Enumerations;

namespace ZaldeVio.Contracts.Pos.Models.Dialogs.ProductTagging
{
    [Serializable]
    [DataContract]
    public class ProductTaggingDialog
    {
        [DataMember]
        public ScPwdDialogMode Mode { get; set; }

        [DataMember]
        public List<ProductTaggingItem> Items { get; set; }
    }

    [Serializable]
    [DataContract]
    public class ProductTaggingDialogResponse
    {
        [DataMember]
        public BasicDialogCommand Command { get; set; }

        [DataMember]
        public List<ProductTaggingItem> Items { get; set; }
    }

    [Serializable]
    [DataContract]
    public class ProductTaggingItem
    {
        [DataMember]
        public int Index { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsSc { get; set; }

        [DataMember]
        public bool IsPwd { get; set; }

        [DataMember]
        public bool IsGroupBundle { get; set; }

        /// <summary>
        /// The counts sit beside LimitSc and LimitPwd, but nothing here checks a count against its
        /// limit.
        /// </summary>
        [DataMember]
        public int NumberOfSc { get; set; }

        [DataMember]
        public int NumberOfPwd { get; set; }

        [DataMember]
        public int LimitSc { get; set; }

        [DataMember]
        public int LimitPwd { get; set; }
    }
}
