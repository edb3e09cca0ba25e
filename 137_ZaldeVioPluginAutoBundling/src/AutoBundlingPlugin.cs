/*
 * Works out how loose items in a sale can be grouped into CCM products, whose choices are solved
 * by catalog products, and returns the result as an XML string of actions.
 * ProcessAutoBundlingRequest runs a fixed sequence. Mandatory choices are filled first to decide
 * which new CCMs can be formed, and optional choices of those CCMs are then filled from what is
 * left. The matches are spread over the CCM instances as actions, and, when asked, leftover items
 * are inserted into CCMs already in the sale. Product lookups share one per-code cache, cleared
 * along with the CCM list when the product database reports a change, and OnStart must run before
 * any request.
 */
using Newtonsoft.Json;
using ZaldeVio.Contracts.AutoBundling;
using ZaldeVio.Contracts.PosContracts.Messages;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Contracts.PosContracts.ProductsDb;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Xml.Linq;

namespace ZaldeVio.Plugin.AutoBundling
{
    /// <summary>
    /// Exported to the composition container as the IAutoBundling implementation; the imported
    /// members below are set by the container after construction.
    /// </summary>
    [Export(typeof(IAutoBundling))]
    public class AutoBundlingPlugin : AutoBundlingBase
    {
        [Import]
        private ILogger _log;

        [Import]
        public IMessageHub MessageHub { get; set; }

        [Import]
        public IProductsDb ProductsDb { get; set; }

        /// <summary>
        /// CCM products ordered by customer-choice priority ascending; null until OnStart and
        /// reloaded on every product database change. This order decides which CCM
        /// SolveMandatoryChoices tries first when items could satisfy several.
        /// </summary>
        public Product[] CcmProductArray { get; set; }

        /// <summary>
        /// Maps product code to loaded product, null results included, so a code missing from the
        /// database is queried only once until ClearProductCache runs.
        /// </summary>
        private readonly Dictionary<int, Product> _productsDbCache = new Dictionary<int, Product>();

        public AutoBundlingPlugin()
        {
            // Gives _log a no-op logger so writes work before the container supplies the imported
            // one.
            _log = new EmptyLogger();
        }

        public override IEnumerable<LogDescriptor> LogTable
        {
            // Hands the plugin's log descriptors from Logs.Table to the base class.
            get { return Logs.Table; }
        }

        private Product LoadProduct(int productCode)
        {
            Product product;
            // A cache hit returns at once, even when the cached value is null.
            if (_productsDbCache.TryGetValue(productCode, out product))
            {
                return product;
            }

            // First use of a code goes to ProductsDb, and the result, null or not, is stored so
            // later calls skip the database.
            product = ProductsDb.LoadProductByCode(productCode);
            _productsDbCache.Add(productCode, product);
            return product;
        }

        /// <summary>
        /// Retorna o Produto que tem a escolha <paramref name="choiceCode"/> solucionável pelo produto <paramref name="productCode"/>,
        /// retorna <code>null</code> se a escolha <paramref name="choiceCode"/> não pode ser solucionada pelo produto <paramref name="productCode"/>
        /// </summary>
        /// <param name="choiceCode">Código da escolha para a qual gostaria de saber se o produto pratcode resolve</param>
        /// <param name="productCode">Código do produto que gostaria de saber se resolve a escolha choicecode</param>
        private Product ProductCanSolveChoice(int choiceCode, int productCode)
        {
            // The choice code is itself a product code; an unknown code means no product can solve
            // the choice.
            Product parent = LoadProduct(choiceCode);
            if (parent == null)
            {
                return null;
            }

            // Verifica se é um ccm resolvido por este componente
            if (parent.CompositionList.Any(comp => productCode == comp.Code))
            {
                // The matched product is returned rather than a flag because callers read its
                // FulfillmentPriorityForCcm as the match priority.
                return parent;
            }

            // Verifica se é um grupo (ou subgrupo) de produtos para ccm que resolva por este componente
            foreach (ProductDbComponent comp in parent.CompositionList)
            {
                // Checks one level of product groups: a group in the composition matches when its
                // own composition lists the product, and the group is returned so its priority is
                // used.
                Product subParent = LoadProduct(comp.Code);
                if (subParent != null && subParent.ProductClass == ProductDbClass.ProductGroup)
                {
                    if (subParent.CompositionList.Any(subComp => productCode == subComp.Code))
                    {
                        return subParent;
                    }
                }
            }

            // Se esta escolha possuir escolhas, ele resolve apenas as escolhas que este componente possui
            foreach (ProductDbComponent comp in parent.ChoicesList)
            {
                // Nested choices are searched depth-first in list order and the first match wins,
                // so a product valid in two nested choices is credited to the earlier one.
                Product found = ProductCanSolveChoice(comp.Code, productCode);
                if (found != null)
                {
                    return found;
                }
            }

            // Nenhuma solução de escolha encontrada
            return null;
        }

        private void ClearProductCache()
        {
            // Drops every entry, cached nulls included, so the next lookup of each code goes back
            // to ProductsDb.
            _productsDbCache.Clear();
        }

        public override string ProcessAutoBundlingRequest(Sale sale, bool shouldInsertItens)
        {
            // The root element is returned bare when nothing applies, so callers always get a
            // parseable document.
            XElement ccmsActionsXml = new XElement("AutoBundlingActions");

            // A sale-level discount promotion turns auto bundling off for the whole sale.
            if (sale.Promotions.Any(promotion => promotion.IsSaleDiscount))
            {
                return ccmsActionsXml.ToString();
            }

            // Cria uma lista com as ações que devem ser executadas
            var bundleActions = CreateCcmsActions(sale, shouldInsertItens);

            if (!bundleActions.Any())
            {
                return ccmsActionsXml.ToString();
            }


            // Mapeia as ações em XML
            foreach (var ccmBundleActions in bundleActions)
            {
                // One CCM element per action group, holding one child per action named after
                // ActionName with product, quantity, solved choice, mandatory flag and item code.
                var ccmXml = new XElement("CCM");
                ccmXml.Add(new XAttribute("createNewCCM", ccmBundleActions.NewCcm ? "true" : "false"));
                ccmXml.Add(new XAttribute("ccmCode", ccmBundleActions.CcmCode));
                // ccmLine is the CCM's item code for CCMs already sold; helpers for new CCMs are
                // built without setting CcmLine.
                ccmXml.Add(new XAttribute("ccmLine", ccmBundleActions.CcmLine));

                foreach (var action in ccmBundleActions.Actions)
                {
                    var actionXml = new XElement(action.ActionName);
                    actionXml.Add(new XAttribute("productCode", action.ProductAddCode));
                    actionXml.Add(new XAttribute("quantity", action.Quantity));
                    actionXml.Add(new XAttribute("solvedChoice", action.SolveChoice));
                    actionXml.Add(new XAttribute("mandatory", action.IsMandatory ? "true" : "false"));
                    actionXml.Add(new XAttribute("productItemCode", action.ProductItemCode));

                    ccmXml.Add(actionXml);
                }

                ccmsActionsXml.Add(ccmXml);
            }

            return ccmsActionsXml.ToString();
        }

        /// <summary>
        /// Cria as ações que devem ser realizadas na Lista de Itens, Visita e/ou Pedido
        /// </summary>
        /// <param name="sale"></param>
        /// <param name="shouldInsertItens"></param>
        /// <returns>Lista de ações</returns>
        private List<BundleItemAction> CreateCcmsActions(Sale sale, bool shouldInsertItens)
        {
            // Lista de Itens ordenada por ordem de preço (do maior para o menor) com Ccm no topo com grill de fundo pelo nome do item com grill 
            var saleItemsSorted = sale.SaleItems.Where(item => item.Level == 0)
                                                .OrderByDescending(item => Helpers.GetPriceWithGrill(item))
                                                .ThenBy(item => item.LongName)
                                                .ThenBy(item => Helpers.GetGrillPriority(item.Children)).ToList();
            // Only top-level items (Level 0) take part, sorted by grill-adjusted price descending
            // so the most expensive items fill mandatory choices first; bundleItems gathers every
            // match from both solving passes.
            var bundleItems = new List<CcmItem>();

            // Passed by ref: each time a CCM is accepted the list is replaced with the reduced
            // one, so afterwards it only holds what mandatory choices did not consume.
            List<Product> createdCcms = SolveMandatoryChoices(ref saleItemsSorted, bundleItems);

            // Lista de Itens ordenada por preço (do maior para o menor) com grill de fundo por nome do item com grill
            List<SaleItem> remainingSaleItems = saleItemsSorted.OrderByDescending(item => item.UnitPrice).ThenBy(item => item.LongName).ToList();

            // Leftovers are resorted by plain unit price, not grill-adjusted price, before filling
            // optional choices of the new CCMs; matched units are removed from remainingSaleItems
            // in place.
            SolveOptionalChoices(createdCcms, remainingSaleItems, bundleItems);

            // Must follow both solving passes because it distributes everything they put into
            // bundleItems.
            List<BundleItemAction> bundleActions = CreateBundleActions(createdCcms, bundleItems);

            // Insere os itens dos ccms de volta na venda caso haja algum ccm ja na venda
            if (!remainingSaleItems.Any() || !shouldInsertItens)
            {
                // Nothing left over, or the caller declined insertion: only the new-CCM actions
                // are returned.
                return bundleActions;
            }

            List<SaleItem> ccmList;
            // Remaining items are offered to CCMs already sold; their action groups are appended
            // to the same list.
            if (GetCcmsInSale(sale, out ccmList))
            {
                CreateInsertBundleActions(ccmList, remainingSaleItems, bundleActions);
            }

            return bundleActions;
        }

        /// <summary>
        /// Fills open choices of CCMs already in the sale with leftover items in three stages:
        /// collect matching units per open choice, spread them over the sold CCMs in inserted mode,
        /// then emit actions only for units inserted in this pass.
        /// </summary>
        private void CreateInsertBundleActions(List<SaleItem> ccmList, List<SaleItem> remainingSaleItems, List<BundleItemAction> bundleActions)
        {
            // Cria a lista de CcmHelpers apartir dos ccms encontrados na venda
            List<CcmHelper> combosHelpers = InitCcmHelperWithSoldCcms(ccmList);

            // Lista de partes do ccm solucionadas pelo operador que serão inseridas na venda
            var itensToAssign = new List<CcmItem>();

            // Resolve as partes de ccm faltantes
            foreach (CcmHelper combosHelper in combosHelpers)
            {
                // Filtra apenas os itens da Lista de Itens que solucionam as escolhas de algum Ccm da Visita
                foreach (ChoiceHelper choice in combosHelper.ChoiceList.Where(choiceHelper => choiceHelper.SolvedItems < Helpers.ComponentMaxQty(choiceHelper.Choice))
                                                                       .ToList())
                {
                    // Quantidade máxima que o Ccm pode ter deste item
                    int choiceRemainingQty = choice.Choice.MaxQuantity - choice.SolvedItems;

                    // Contador para interromper a busca pelos ccms assim que o necessário for adicionado na visita
                    for (int qtyAssigned = 0, i = 0; i < remainingSaleItems.Count && qtyAssigned < choiceRemainingQty; i++)
                    {
                        // Open room is MaxQuantity minus SolvedItems; e.g. max 3 with one unit
                        // already on the choice lets up to 2 matches be collected, each match
                        // counting as one whatever its quantity.
                        CcmItem ccmItem = SolveThisChoice(choice.Choice, remainingSaleItems[i], false);
                        if (ccmItem != null)
                        {
                            // Matched units leave the leftover list so no later choice or CCM can
                            // collect them again.
                            RemoveItemFromSale(ccmItem, remainingSaleItems);

                            itensToAssign.Add(ccmItem);
                            if (!combosHelper.ChoiceList.Exists(choiceHelper => choiceHelper.Choice == choice.Choice))
                            {
                                combosHelper.ChoiceList.Add(new ChoiceHelper { Choice = choice.Choice, Solved = false, SolvedByProduct = new List<SolvedProduct>() });
                            }

                            qtyAssigned++;
                            // Stops when the list has no entry left at this index or the entry now
                            // there has no usable quantity.
                            if (remainingSaleItems.Count <= i || Helpers.GetUsableQuantity(remainingSaleItems[i]) == 0)
                            {
                                break;
                            }

                            // A removed entry shifts the next one into index i and a reduced one
                            // stays there, so stepping back makes the loop examine index i again.
                            i--;
                        }
                    }
                }
            }

            // Inserted mode counts each placed unit in InsertedQty instead of Quantity, keeping
            // units added now apart from what the sold CCM already held.
            AssignOptionalItems(itensToAssign, combosHelpers, true);

            // Adicionar os itens dos ccms na venda
            foreach (var combosHelper in combosHelpers)
            {
                var actionHelper = new BundleItemAction
                {
                    CcmCode = combosHelper.Code,
                    NewCcm = combosHelper.NewCcm,
                    Actions = new List<CcmAction>(),
                    CcmLine = combosHelper.CcmLine
                };

                // Sold CCM choices start out solved, so every choice of a sold CCM is scanned
                // here.
                foreach (var solvedChoice in combosHelper.ChoiceList.Where(choice => choice.Solved))
                {
                    foreach (var productSolved in solvedChoice.SolvedByProduct)
                    {
                        // The placeholder entry is created with InsertedQty 0 and is skipped, as
                        // is any entry that received no unit in this pass.
                        if (productSolved.InsertedQty < 1)
                        {
                            continue;
                        }

                        // The action quantity is the number of units inserted now, not the
                        // existing child quantity.
                        var action = new CcmAction
                        {
                            SolveChoice = solvedChoice.Choice.Code,
                            ActionName = CcmAction.BundleItemAction,
                            IsMandatory = productSolved.IsMandatory,
                            Quantity = productSolved.InsertedQty,
                            ProductAddCode = productSolved.Code,
                            ProductItemCode = productSolved.ProductItemCode
                        };

                        actionHelper.Actions.Add(action);
                    }
                }

                // Sold CCMs that received nothing yield no action group, whereas
                // CreateBundleActions emits one per new CCM.
                if (actionHelper.Actions.Any())
                {
                    bundleActions.Add(actionHelper);
                }
            }
        }

        private List<CcmHelper> InitCcmHelperWithSoldCcms(List<SaleItem> ccmList)
        {
            // Builds one helper per sold CCM that mirrors what it already holds, marked as an
            // existing, complete CCM.
            var bundleList = new List<CcmHelper>();

            // Inicializa a lista helper
            foreach (var ccmItem in ccmList)
            {
                Product ccm = LoadProduct(ccmItem.ProductCode);

                if (ccm == null)
                {
                    // A CCM code missing from the database ends the loop, so that CCM and every
                    // later one in the list get no helper.
                    break;
                }

                // 1 - encontrar os itens do ccm na lista geral de itens da venda

                var ccmHelperItem = new CcmHelper
                {
                    Code = ccmItem.ProductCode,
                    Complete = true,
                    NewCcm = false,
                    CcmLine = ccmItem.ItemCode,
                    ChoiceList = new List<ChoiceHelper>()
                };
                // Each choice starts solved with a placeholder SolvedProduct of InsertedQty 0;
                // openness is later judged from SolvedItems against the maximum, not from Solved.
                foreach (var choice in ccm.ChoicesList)
                {
                    // inicializa a escolha
                    ChoiceHelper choiceHelper = new ChoiceHelper
                    {
                        Choice = choice,
                        Solved = true,
                        SolvedByProduct = new List<SolvedProduct> { new SolvedProduct { InsertedQty = 0 } },
                        SolvedItems = 0
                    };

                    ccmHelperItem.ChoiceList.Add(choiceHelper);

                    foreach (SaleItem itemCcmItensList in ccmItem.Children)
                    {
                        // Only children recorded against this choice count; e.g. two children of
                        // quantity 1 on it give SolvedItems 2.
                        if (itemCcmItensList.SolvedChoice != choice.Code)
                        {
                            continue;
                        }

                        if (ccmHelperItem.ChoiceList.Exists(ch => ch.Choice == choice))
                        {
                            ChoiceHelper choiceItem = ccmHelperItem.ChoiceList.Find(ch => ch.Choice == choice);
                            choiceItem.SolvedByProduct.Add(new SolvedProduct
                            {
                                Code = itemCcmItensList.ProductCode,
                                IsMandatory = Helpers.ChoiceIsMandatory(choice),
                                Quantity = itemCcmItensList.Quantity,
                                ProductItemCode = itemCcmItensList.ItemCode
                            });

                            choiceItem.SolvedItems += itemCcmItensList.Quantity;
                        }
                    }
                }

                bundleList.Add(ccmHelperItem);
            }

            return bundleList;
        }

        /// <summary>
        /// Retorna a lista de itens CCMs que estão na venda
        /// </summary>
        /// <param name="sale"></param>
        /// <param name="ccmList"></param>
        /// <returns></returns>
        private bool GetCcmsInSale(Sale sale, out List<SaleItem> ccmList)
        {
            // Scans sale items at every level, keeping those whose product code is a CCM and whose
            // usable quantity is exactly 1, so a line holding two units of a CCM is not picked up.
            ccmList = (from item in sale.SaleItems
                       from ccm in CcmProductArray
                       where Helpers.GetUsableQuantity(item) == 1 && item.ProductCode == ccm.Code
                       select item).ToList();

            return ccmList.Any();
        }

        private void SolveOptionalChoices(List<Product> createdCcms, List<SaleItem> remainingSaleItems, List<CcmItem> bundleItems)
        {
            // For each CCM from the mandatory pass, fills its optional choices from the leftovers,
            // lowest fulfillment priority value first.
            foreach (Product createdCcm in createdCcms)
            {
                // Dentre as escolhas não obrigatórias, verificar se algum item solucionado
                var nonMandatoryChoices = createdCcm.ChoicesList.Where(choice => Helpers.ChoiceIsOptional(choice)).OrderBy(GetFulfillmentPriorityForCcm).ToList();

                foreach (ProductDbComponent choice in nonMandatoryChoices)
                {
                    // Room per optional choice is max minus min quantity; e.g. max 2 and min 0
                    // allows two matches.
                    int choiceRemainingQty = Helpers.ComponentMaxQty(choice) - Helpers.ComponentMinQty(choice);

                    for (int qtyAssigned = 0, i = 0; i < remainingSaleItems.Count && qtyAssigned < choiceRemainingQty; i++)
                    {
                        CcmItem ccmItem = SolveThisChoice(choice, remainingSaleItems[i], false);

                        if (ccmItem != null)
                        {
                            // Removes the matched quantity from the leftover list, dropping the
                            // entry when that is its whole quantity.
                            RemoveItemFromSale(ccmItem, remainingSaleItems);

                            // Aglomerar a adição de mesmo item solucionado em uma escolha, acumulando na mesma entrada
                            CcmItem ccmItemFound = bundleItems.Find(ccm => ccm.CcmSaleItem == ccmItem.CcmSaleItem);
                            // A sale item already in bundleItems is counted once more on its
                            // existing entry instead of being added again, so the later assignment
                            // sees one entry per sale item.
                            if (ccmItemFound != null)
                            {
                                ccmItemFound.Quantity++;
                            }
                            else
                            {
                                bundleItems.Add(ccmItem);
                            }

                            qtyAssigned++;
                            // Same exit as in CreateInsertBundleActions: no entry left at this
                            // index, or the entry there has nothing usable.
                            if (remainingSaleItems.Count <= i || Helpers.GetUsableQuantity(remainingSaleItems[i]) == 0)
                            {
                                break;
                            }

                            // Steps back so the loop re-examines index i, which now holds the next
                            // entry or the reduced one.
                            i--;
                        }
                    }
                }
            }
        }

        private List<Product> SolveMandatoryChoices(ref List<SaleItem> origSaleItemsSorted, List<CcmItem> bundleItems)
        {
            // Each CCM in priority order is tried against a cloned item list; its mandatory
            // choices take matches up to each choice's minimum, and an accepted CCM is retried so
            // one product can be created several times.
            var createdCcms = new List<Product>();

            // Solucionar as escolhas obrigatórias com os produtos da lista de campanha. ex: Ccm Mandatório: Bebida
            for (var ccmCounter = 0; ccmCounter < CcmProductArray.Length; ccmCounter++)
            {
                // Lowest fulfillment priority value first; choices whose product cannot be loaded
                // sort with 999.
                var remainingChoices = CcmProductArray[ccmCounter].ChoicesList.Where(choice => Helpers.ChoiceIsMandatory(choice))
                                                                              .OrderBy(GetFulfillmentPriorityForCcm).ToList();

                // Acceptance target: e.g. mandatory minimums 1 and 2 give 3, and the matched
                // CcmItem quantities must add up to exactly 3.
                var choicesMinTotalQty = remainingChoices.Sum(choice => Helpers.ComponentMinQty(choice));
                var ccmCreatedItems = new List<CcmItem>();
                // Matching runs on the list from Clone; the working list is only replaced by it
                // when the CCM is accepted.
                var saleItemsClone = origSaleItemsSorted.Clone();

                foreach (ProductDbComponent choice in remainingChoices)
                {
                    int qtyAssigned = 0;
                    for (int i = 0; i < saleItemsClone.Count; i++)
                    {
                        // A match takes the item's whole usable quantity as its CcmItem quantity.
                        CcmItem ccmItem = SolveThisChoice(choice, saleItemsClone[i], true);

                        if (ccmItem != null)
                        {
                            qtyAssigned++;

                            ccmCreatedItems.Add(ccmItem);
                            var saleItem = saleItemsClone.Find(sItem => sItem == ccmItem.CcmSaleItem);
                            // The matched quantity is subtracted from the entry in the cloned
                            // list.
                            saleItem.Quantity -= ccmItem.Quantity;

                            // If units remain on the same entry, the index is stepped back so the
                            // next pass tries it again.
                            if (Helpers.GetUsableQuantity(saleItemsClone[i]) != 0)
                            {
                                i--;
                            }

                            // Matches, not units, are counted against the minimum; e.g. minimum 2
                            // stops after two matches, which may be two entries or one entry
                            // matched twice.
                            if (qtyAssigned == Helpers.ComponentMinQty(choice))
                            {
                                break;
                            }
                        }
                    }

                    // Runs after each choice, using the running sum over all choices handled so
                    // far for this CCM.
                    var choiceAssignedSum = ccmCreatedItems.Sum(item => item.Quantity);
                    if (choicesMinTotalQty == choiceAssignedSum)
                    {
                        createdCcms.Add(CcmProductArray[ccmCounter]);
                        // Entries whose quantity reached zero are dropped before the list becomes
                        // the working list.
                        saleItemsClone.RemoveAll(ccmItem => ccmItem.Quantity == 0);
                        bundleItems.AddRange(ccmCreatedItems);
                        origSaleItemsSorted = saleItemsClone;
                        // Cancels the loop increment so the same CCM is tried again on what is
                        // left.
                        ccmCounter--;
                    }
                }
            }
            return createdCcms;
        }

        private List<BundleItemAction> CreateBundleActions(IEnumerable<Product> createdCcms, List<CcmItem> bundleItems)
        {
            // One helper per created CCM; mandatory matches are placed first, ordered by priority
            // ascending, grill-adjusted price descending, name and grill priority.
            List<CcmHelper> bundleList = InitCcmHelper(createdCcms);

            var sortedMandatoryItems = bundleItems.Where(ccmItem => ccmItem.IsMandatory)
                                                  .OrderBy(ccmItem => ccmItem.Priority)
                                                  .ThenByDescending(ccmItem => Helpers.GetPriceWithGrill(ccmItem.CcmSaleItem))
                                                  .ThenBy(ccmItem => ccmItem.CcmSaleItem.LongName)
                                                  .ThenBy(ccmItem => Helpers.GetGrillPriority(ccmItem.CcmSaleItem.Children))
                                                  .ToList();

            AssignMandatoryItems(sortedMandatoryItems, bundleList);

            // Except removes only the mandatory matches whose units were all placed; partly placed
            // ones stay and compete with optional matches for any choice with room.
            List<CcmItem> remainingOptionalItems = bundleItems.Except(sortedMandatoryItems.Where(item => item.AlreadyUsed)).ToList();
            AssignOptionalItems(remainingOptionalItems, bundleList, false);

            var bundleActions = new List<BundleItemAction>();
            // One action group per created CCM, even if it received no actions, with one action
            // per solved product carrying its assigned Quantity.
            foreach (CcmHelper ccm in bundleList)
            {
                var actionHelper = new BundleItemAction
                {
                    CcmCode = ccm.Code,
                    NewCcm = ccm.NewCcm,
                    Actions = new List<CcmAction>(),
                    CcmLine = ccm.CcmLine
                };

                foreach (ChoiceHelper solvedChoice in ccm.ChoiceList.Where(choice => choice.Solved))
                {
                    foreach (SolvedProduct productSolved in solvedChoice.SolvedByProduct)
                    {
                        var action = new CcmAction
                        {
                            SolveChoice = solvedChoice.Choice.Code,
                            ActionName = CcmAction.BundleItemAction,
                            IsMandatory = productSolved.IsMandatory,
                            Quantity = productSolved.Quantity,
                            ProductAddCode = productSolved.Code,
                            ProductItemCode = productSolved.ProductItemCode
                        };

                        actionHelper.Actions.Add(action);
                    }
                }

                bundleActions.Add(actionHelper);
            }

            return bundleActions;
        }

        /// <summary>
        /// Atribui itens opcionais nos Ccms
        /// </summary>
        /// <param name="remainingItens"></param>
        /// <param name="ccmHelperList">Relacão de ccms na venda</param>
        /// <param name="insertedItem"></param>
        private void AssignOptionalItems(List<CcmItem> remainingItens, List<CcmHelper> ccmHelperList, bool insertedItem)
        {
            if (remainingItens.Count == 0 || ccmHelperList.Count == 0)
            {
                return;
            }

            // Round-robin over the helpers: the counter starts at 0 and, after a unit lands in
            // helper k, points to k+1; e.g. two helpers and an item of Quantity 2 put one unit in
            // each.
            int ccmCounter = ccmHelperList.IndexOf(ccmHelperList.First());

            foreach (CcmItem optionalItem in remainingItens)
            {
                // Places one unit per pass until the item is used up or a full round places
                // nothing.
                while (!optionalItem.AlreadyUsed)
                {
                    bool assignmentFailed = true;
                    bool assigned = false;

                    // Keeps the counter inside the list's index range, wrapping at either end.
                    if (ccmCounter < ccmHelperList.IndexOf(ccmHelperList.First()))
                    {
                        ccmCounter = ccmHelperList.IndexOf(ccmHelperList.Last());
                    }

                    if (ccmCounter > ccmHelperList.IndexOf(ccmHelperList.Last()))
                    {
                        ccmCounter = ccmHelperList.IndexOf(ccmHelperList.First());
                    }

                    // Rotated view starting at ccmCounter: with three helpers and counter 1 the
                    // order is 1, 2, 0.
                    var list = ccmHelperList.GetRange(ccmCounter, ccmHelperList.Count - ccmCounter);
                    list.AddRange(ccmHelperList.GetRange(0, ccmCounter));

                    foreach (CcmHelper ccmHelper in list)
                    {
                        // Incremented for every helper visited, so after a placement it is one
                        // past that helper.
                        ccmCounter++;
                        // A unit goes to the first choice, mandatory or optional, whose
                        // SolvedItems is below MaxQuantity and which the item can solve.
                        foreach (ChoiceHelper test in ccmHelper.ChoiceList.Where(choiceHelper => choiceHelper.SolvedItems < choiceHelper.Choice.MaxQuantity)
                                                                          .Where(choiceHelper => SolveThisChoice(choiceHelper.Choice, optionalItem)))
                        {
                            int productCode = optionalItem.CcmSaleItem.ProductCode;
                            int productItemCode = optionalItem.CcmSaleItem.ItemCode;
                            SolvedProduct solvedProductFound = test.SolvedByProduct.Find(solved => solved.Code == productCode && solved.ProductItemCode == productItemCode);

                            if (solvedProductFound != null)
                            {
                                // In inserted mode units go to InsertedQty so only they become
                                // actions; otherwise they go to Quantity.
                                if (insertedItem)
                                {
                                    solvedProductFound.InsertedQty++;
                                }
                                else
                                {
                                    solvedProductFound.Quantity++;
                                }
                            }
                            else
                            {
                                // New entries start at 1 in the counter for the current mode and 0
                                // in the other, and are never mandatory.
                                var solvedProduct = new SolvedProduct
                                {
                                    Code = productCode,
                                    Quantity = insertedItem ? 0 : 1,
                                    IsMandatory = false,
                                    ProductItemCode = optionalItem.CcmSaleItem.ItemCode,
                                    InsertedQty = insertedItem ? 1 : 0
                                };

                                test.SolvedByProduct.Add(solvedProduct);
                            }

                            assignmentFailed = false;
                            assigned = true;
                            test.SolvedItems++;
                            // Any placed unit marks the choice solved, whatever its minimum.
                            test.Solved = true;

                            optionalItem.Quantity--;
                            // AlreadyUsed ends the while loop once the last unit is placed.
                            optionalItem.AlreadyUsed = optionalItem.Quantity == 0;
                            break;
                        }

                        if (assigned)
                        {
                            break;
                        }
                    }

                    if (!assigned)
                    {
                        // When no helper took the unit the counter steps back one and the item
                        // keeps its remaining quantity.
                        ccmCounter--;
                    }

                    if (assignmentFailed)
                    {
                        break;
                    }
                }
            }
        }

        private void AssignMandatoryItems(List<CcmItem> sortedMandatoryItems, List<CcmHelper> ccmHelperList)
        {
            // Places mandatory matches one unit at a time, round-robin as in AssignOptionalItems,
            // but only into unsolved mandatory choices of helpers not yet complete.
            if (sortedMandatoryItems.Count == 0 || ccmHelperList.Count == 0)
            {
                return;
            }

            int ccmCounter = ccmHelperList.IndexOf(ccmHelperList.First());

            // Por cada item mandatorio que antences a algo no ccm
            foreach (CcmItem item in sortedMandatoryItems)
            {
                while (!item.AlreadyUsed)
                {
                    bool assignmentFailed = true;
                    bool assigned = false;

                    if (ccmCounter < ccmHelperList.IndexOf(ccmHelperList.First()))
                    {
                        ccmCounter = ccmHelperList.IndexOf(ccmHelperList.Last());
                    }

                    if (ccmCounter > ccmHelperList.IndexOf(ccmHelperList.Last()))
                    {
                        ccmCounter = ccmHelperList.IndexOf(ccmHelperList.First());
                    }

                    var list = ccmHelperList.GetRange(ccmCounter, ccmHelperList.Count - ccmCounter);
                    list.AddRange(ccmHelperList.GetRange(0, ccmCounter));

                    foreach (CcmHelper ccmHelper in list)
                    {
                        ccmCounter++;
                        if (!ccmHelper.Complete)
                        {
                            foreach (ChoiceHelper choiceHelper in ccmHelper.ChoiceList.Where(choiceHelper => !choiceHelper.Solved && choiceHelper.IsMandatory)
                                                                                       .Where(choiceHelper => SolveThisChoice(choiceHelper.Choice, item)))
                            {
                                int productCode = item.CcmSaleItem.ProductCode;
                                int productItemCode = item.CcmSaleItem.ItemCode;
                                // Units of the same product and sale line on a choice accumulate
                                // on one entry.
                                SolvedProduct solvedProductFound = choiceHelper.SolvedByProduct.Find(solvedProduct => solvedProduct.Code == productCode && solvedProduct.ProductItemCode == productItemCode);

                                if (solvedProductFound != null)
                                {
                                    solvedProductFound.Quantity++;
                                }
                                else
                                {
                                    var solvedProduct = new SolvedProduct
                                    {
                                        Code = productCode,
                                        Quantity = 1,
                                        IsMandatory = item.IsMandatory,
                                        ProductItemCode = item.CcmSaleItem.ItemCode,
                                        InsertedQty = 0
                                    };

                                    choiceHelper.SolvedByProduct.Add(solvedProduct);
                                }

                                assignmentFailed = false;
                                assigned = true;
                                choiceHelper.SolvedItems++;
                                // Solved when SolvedItems reaches the minimum; e.g. minimum 2 is
                                // solved by the second unit, so a third unit moves on to another
                                // choice or CCM.
                                choiceHelper.Solved = Helpers.ComponentMinQty(choiceHelper.Choice) == choiceHelper.SolvedItems;

                                item.Quantity--;
                                item.AlreadyUsed = item.Quantity == 0;
                                break;
                            }

                            // Complete needs every choice solved, optional ones included, and
                            // optional choices start unsolved, so a CCM with any optional choice
                            // stays incomplete through this pass.
                            ccmHelper.Complete = ccmHelper.ChoiceList.All(choiceHelper => choiceHelper.Solved);
                        }

                        if (assigned)
                        {
                            break;
                        }
                    }
                    if (!assigned)
                    {
                        ccmCounter--;
                    }

                    if (assignmentFailed)
                    {
                        break;
                    }
                }
            }
        }

        private static List<CcmHelper> InitCcmHelper(IEnumerable<Product> createdCcms)
        {
            // One helper per created CCM, repeats included, each a new CCM with every choice
            // unsolved and flagged by Helpers.ChoiceIsMandatory; CcmLine is left unset.
            var bundleList = new List<CcmHelper>();

            // Inicializa a lista helper
            foreach (Product ccm in createdCcms)
            {
                var ccmHelperItem = new CcmHelper
                {
                    Code = ccm.Code,
                    Complete = false,
                    NewCcm = true,
                    ChoiceList = new List<ChoiceHelper>()
                };

                foreach (ChoiceHelper choiceHelper in ccm.ChoicesList.Select(choice => new ChoiceHelper
                {
                    Choice = choice,
                    Solved = false,
                    SolvedByProduct = new List<SolvedProduct>(),
                    SolvedItems = 0,
                    IsMandatory = Helpers.ChoiceIsMandatory(choice)
                }))
                {
                    ccmHelperItem.ChoiceList.Add(choiceHelper);
                }

                bundleList.Add(ccmHelperItem);
            }

            return bundleList;
        }

        /// <summary>
        /// Verifica se um item da lista de campanha pode resolver a escolha do ccm
        /// </summary>
        /// <param name="choice"></param>
        /// <param name="item"></param>
        /// <returns>
        /// Retorna se o item ainda não foi usado e resolve a escolha do ccm
        /// </returns>
        private bool SolveThisChoice(ProductDbComponent choice, CcmItem item)
        {
            // A match whose units are all placed can solve nothing more.
            if (item.AlreadyUsed)
            {
                return false;
            }

            // Otherwise it solves the choice when its product is reachable from the choice through
            // ProductCanSolveChoice.
            return ProductCanSolveChoice(choice.Code, item.CcmSaleItem.ProductCode) != null;
        }

        private static void RemoveItemFromSale(CcmItem item, List<SaleItem> saleItemsSorted)
        {
            // Drops the entry when the matched quantity equals its whole quantity, else subtracts;
            // e.g. an entry of quantity 3 matched for 1 unit keeps 2.
            if (saleItemsSorted.Find(sItem => sItem == item.CcmSaleItem).Quantity == item.Quantity)
            {
                saleItemsSorted.Remove(item.CcmSaleItem);
                return;
            }

            saleItemsSorted.Find(sItem => sItem == item.CcmSaleItem).Quantity -= item.Quantity;
        }

        private CcmItem SolveThisChoice(ProductDbComponent choice, SaleItem item, bool isMandatory)
        {
            // The returned product is the one that matched: the choice product, a group in it, or
            // a nested choice.
            Product parent = ProductCanSolveChoice(choice.Code, item.ProductCode);
            if (parent == null)
            {
                return null;
            }

            // Uso do item no ccm "vai na subida" o valor do ccm menos o valor do item
            int qty = Helpers.GetUsableQuantity(item);
            // An item with no usable quantity cannot fill a choice.
            if (qty == 0)
            {
                return null;
            }

            // Priority comes from the matched product, so a group match sorts by the group's
            // priority; the CcmItem carries all usable units of the sale item.
            return new CcmItem
            {
                CcmSaleItem = item,
                // Grupo de produtos tem prioridade menor, usando mesmo critério da automação, ord asc
                Priority = parent.FulfillmentPriorityForCcm,
                // Corrigido para usar o disponivel no item
                Quantity = qty,
                AlreadyUsed = false,
                IsMandatory = isMandatory
            };
        }

        #region Event Handlers

        public override void OnStart()
        {
            string pluginName = GetType().Assembly.GetName().Name;
            // Logs the start with the assembly name before loading data.
            _log.Write(Logs.Started, pluginName);

            // Must be filled before any request, since both solving passes and GetCcmsInSale
            // iterate it.
            CcmProductArray = ProductsDb.GetCcmProducts().OrderBy(product => product.CustomerChoice.Priority).ToArray();

            // Later product database changes reach HandlePoductDbModifiedMessage so the CCM list
            // and cache can be refreshed.
            MessageHub.Subscribe<ProductDbModifiedMessage>(ProductDbModifiedMessage.DefaultTopic, HandlePoductDbModifiedMessage);
        }

        public void HandlePoductDbModifiedMessage(ProductDbModifiedMessage productDbModifiedMessage)
        {
            // Reloads the CCM list in the same order as OnStart and drops all cached products, so
            // the next request sees current data.
            CcmProductArray = ProductsDb.GetCcmProducts().OrderBy(product => product.CustomerChoice.Priority).ToArray();
            ClearProductCache();
        }
        #endregion

        public int GetFulfillmentPriorityForCcm(ProductDbComponent choice)
        {
            // Grupo de produtos tem prioridade menor, usando mesmo critério da automação, ord asc
            return LoadProduct(choice.Code)?.FulfillmentPriorityForCcm ?? 999;
        }
    }
}
