/*
 * Serializable record for one media file that GetAvailableMediaFiles returns, holding its name and
 * an Md5 string.
 */
namespace ZaldeVio.Contracts.ContentManagement
{
    using System;
    using System.Runtime.Serialization;

    [DataContract, Serializable]
    public class AvailableMediaFile
    {
        [DataMember]
        public string Name { get; set; }

         [DataMember]
        public string Md5 { get; set; }
    }
}
