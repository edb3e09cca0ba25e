using System;
using System.Windows.Controls;

namespace JaltaNex.Action
{    
    //Get inputs delegate
    public delegate void IParamClickHandler(ParamaterBase iParamater);    
}
