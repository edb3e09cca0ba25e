/*
 * Carries a group of string properties and a ParamValues list for each entry passed to
 * AssociateDynamicButtons. The constructor sets ParamValues to an empty list, so new instances
 * start with it non-null.
 */
namespace ZaldeVio.Contracts.BusinessComponents;
public class ComponentsInfo
{
    public string BGNormal { get; set; }
    public string BGPressed { get; set; }
    public string FGNormal { get; set; }
    public string FGPressed { get; set; }
    public string BitmapName { get; set; }
    public string BitmapNameDn { get; set; }
    public string Title { get; set; }
    public System.Collections.Generic.List<string> ParamValues { get; set; }
    public ComponentsInfo()
    {
        ParamValues = new System.Collections.Generic.List<string>();
    }
}
