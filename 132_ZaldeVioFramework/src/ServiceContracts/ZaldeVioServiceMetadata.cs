/*
 * Plain data holding the operation descriptions of one service.
 */
using System.Collections.Generic;

namespace ZaldeVio.Framework.ServiceContracts
{
    public class ZaldeVioServiceMetadata
    {
        public IEnumerable<ZaldeVioOperationMetadata> Operations { get; set; }
    }
}
