/*
 * Product-database queries by product code. They cover classification (LANRAREL, protein, value
 * meal or choice), presence checks, family and ingredient groups, and component lists for
 * composition, comments and can-adds. They also give cook and dress-prep times, protein segment
 * and type, class and smart-routing alerts. GetAllProteins and HasAnyProduct work over the whole
 * product set.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.PosContracts.ProductsDb;
using ZaldeVio.Contracts.PosContracts.ProductsDb.Lanrarel;

namespace ZaldeVio.Plugin.SmartRouting.Helpers
{
    public interface IProductHelper
    {
        bool IsLanrarelProduct(int productCode);
        bool IsProtein(int productCode);
        bool HasProduct(int productCode);
        bool HasAnyProduct();
        string GetFamilyGroup(int productCode);
        IList<ProductDbComponent> GetCompositionList(int productCode);
        IList<ProductDbComponent> GetCommentList(int productCode);
        IList<ProductDbComponent> GetCanAddsList(int productCode);
        int GetCookTime(int productCode);
        int GetDressPrepTime(int productCode);
        ProductDbClass GetProductClass(int productCode);
        IList<Product> GetAllProteins();
        string GetProteinSegment(int code);
        List<LanrarelAlert> GetSmartRoutingAlerts(int code);
        string GetLanrarelIngredientGroup(int code);
        bool IsValueMealOrChoice(int code);
        string GetProteinProteinType(int code);
    }
}
