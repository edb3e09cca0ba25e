/*
 * Plain holder pairing an integer key with a parameter name and value.
 */
namespace ZaldeVio.Extension.Np6Integrator.Routing.Model
{
    public  class PlatenParameter
    {
         public int Key { get; set; }

         public string ParameterName { get; set; }

         public string ParameterValue { get; set; }
    }
}
