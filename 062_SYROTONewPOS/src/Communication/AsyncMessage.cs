/*
 * Wraps a settable list of workflow parameters carried as one message.
 */
using System.Web; 
using System.Collections.Generic; 

namespace SYROTO.NewPOS.Communication
{
    public sealed class AsyncMessage
    {
        public AsyncMessage (){
            // Starts empty so callers can add items immediately.
            this.Parameters = new List<WorkflowParameter>() ;  
        }
        public List<WorkflowParameter> Parameters { get; set; }
    }
}
