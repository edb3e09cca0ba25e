/*
 * Reads the CustomData text of the config root's first element and sets two flags by lowercased
 * substring tests. isSecondPass is set when the text contains "secondpass", and isFirstPass when
 * it contains "firstpass". When no CustomData is found, or it is empty, both stay false. Text
 * holding both words sets both.
 */
using System;
using System.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;

namespace ZaldeVio.Extension.Reports.USReceiptReports.ViewModel.Receipt {
    public sealed class IsSecondPass {
        public IsSecondPass(IConfigRootMap configRootMap) {
            isSecondPass = false;
            var customData = configRootMap.Reduce(elements => elements.Select(x => new { secondPass = x.GetElement("CustomData") }).FirstOrDefault());
            if (customData != null && !String.IsNullOrEmpty(customData.secondPass)) {
                isSecondPass = customData.secondPass.ToLower().Contains("secondpass");
                isFirstPass = customData.secondPass.ToLower().Contains("firstpass");
            }
        }

        public bool isSecondPass { get; set; }
        public bool isFirstPass { get; set; }
    }
}
