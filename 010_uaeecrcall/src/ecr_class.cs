/*
 * Subclasses ComECR, adding nothing but an explicit empty public constructor.
 */
using ECR;

namespace uae_ecrcall
{
    public class ecr_class : ComECR
    {
        public ecr_class()
        {
            
        }
    }
}
