/*
 * Plain holder pairing a route and category with a list of integers and a parameter string.
 */
using System.Collections.Generic;

namespace ZaldeVio.Extension.Np6Integrator.Routing.Model
{
    public  class PosRouteOrdersList
    {

         public string Route { get; set; }

     
         public string Category { get; set; }

    
         public IEnumerable<int> PosList { get; set; }

        
         public string Parameter { get; set; }
    }
}
