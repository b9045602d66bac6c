/*
 * Builds a fixed catalogue of database procedures and keeps one copy of it for the whole
 * application domain. Each entry pairs a procedure name with an execution index, the product types
 * it applies to, and SQL script text read from the assembly's generated resource class. A static
 * constructor creates the single instance, whose private constructor fills the list in a fixed
 * insertion order. Callers reach that instance through Instance and read the entries through
 * Procdures, which hands out the shared list itself. Four names appear twice with non-overlapping
 * product sets and different script resources, and a fifth appears twice with both sets empty.
 * Nothing here runs SQL; the class only holds the data.
 */
using System.Collections.Generic;

using Tiger.Utility.DBUpdate;

namespace Tiger.MiddleWare.Service.DBUpdate
{
    /// <summary>
    /// 需要升级的工程方案
    /// </summary>
    public class ProcDefinitions
    {
        /// <summary>
        /// The first read of this property makes the runtime run the static constructor below, so
        /// the object returned already holds the fully built list. Every later read returns that
        /// same object for the life of the application domain.
        /// </summary>
        public static ProcDefinitions Instance
        {
            get
            {
                // Returns the field assigned in the static constructor. No null check is needed,
                // because type initialization has already assigned it before this getter can run.
                return ProcDefinitions._instance;
            }
        }

        /// <summary>
        /// Hands out the live list the constructor filled, not a copy. An Add, Remove or reorder
        /// made through it by one caller changes what every later caller sees. Callers that only
        /// enumerate see the entries in the order they were added below.
        /// </summary>
        public List<ProcedureInfo> Procdures
        {
            get
            {
                // No lock guards this list. Enumerating a List<T> while another caller modifies it
                // makes the enumerator throw InvalidOperationException.
                return this._proclist;
            }
        }

        /// <summary>
        /// Private, so the only instance is the one the static constructor makes. It adds every
        /// entry in a fixed sequence and reads each script string from the resource class as it
        /// goes. If anything in this body throws, the exception escapes the static constructor and
        /// the type fails to initialize, so Instance stays unusable for the rest of the application
        /// domain.
        /// </summary>
        private ProcDefinitions()
        {
            // Created empty and then filled in the order of the Add calls below. Procdures exposes
            // that insertion order, and it is not sorted by ExecuteIndex.
            this._proclist = new List<ProcedureInfo>();
            // Applies to thirteen product types. Nine are ErpPortal, CarCareStore, CarCareAgent,
            // the three YC types and the three FT types; later comments call these the nine core
            // types. The other four are ThirdCare types. ThirdCareClientAgent,
            // ThirdCareClientService and CarCareStoreLite are not listed, and no other entry
            // carries this name, so those products get no entry for it.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 1,
                ProcName = "T_A_GET_SHOUYIDLY_bybilltype_NEW",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTManager,
                        Utility.Product.ProductType.ThirdCareServerMangementSystem,
                        Utility.Product.ProductType.ThirdCareClientStore,
                        Utility.Product.ProductType.ThirdCareClientIns,
                        Utility.Product.ProductType.FTService,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.ThirdCareOther
                    },
                CreateSQL=Properties.Resources.T_A_GET_SHOUYIDLY_bybilltype_NEW
            });

            // First of two entries that share this name. This one lists the nine core types and
            // carries the base script; the next lists ThirdCare types and carries the V2 script.
            // Worked case: ErpPortal matches only this entry and gets T_A_GET_QICHEYD.
            // ThirdCareClientAgent matches only the next entry and gets T_A_GET_QICHEYD_V2.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 1,
                ProcName = "T_A_GET_QICHEYD",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTManager,
                        Utility.Product.ProductType.FTService,
                        Utility.Product.ProductType.FTDirector
                    },
                CreateSQL=Properties.Resources.T_A_GET_QICHEYD
            });

            // Second entry for the same name. Its product set does not overlap the previous one,
            // so no product type is paired with both scripts. ThirdCareClientService is in neither
            // set and gets no T_A_GET_QICHEYD entry. The V2 sets of the T_M_GET_SYXMJB and
            // T_A_GET_QICHEYD_new pairs do include it.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 1,
                ProcName = "T_A_GET_QICHEYD",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ThirdCareServerMangementSystem,
                        Utility.Product.ProductType.ThirdCareClientIns,
                        Utility.Product.ProductType.ThirdCareClientStore,
                        Utility.Product.ProductType.ThirdCareClientAgent,
                        Utility.Product.ProductType.ThirdCareOther
                    },
                CreateSQL=Properties.Resources.T_A_GET_QICHEYD_V2
            });

            // Lists the same thirteen product types as the first entry, in a different order, so
            // both names reach exactly the same set of products.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 1,
                ProcName = "T_A_GET_SHOUYIDLY_bybilltype_LS_NEW",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.ThirdCareClientStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTManager,
                        Utility.Product.ProductType.ThirdCareServerMangementSystem,
                        Utility.Product.ProductType.ThirdCareClientIns,
                        Utility.Product.ProductType.FTService,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.ThirdCareOther
                    },
                CreateSQL=Properties.Resources.T_A_GET_SHOUYIDLY_bybilltype_LS_NEW
            });

            // Covers fifteen product types: the thirteen of the first entry plus
            // ThirdCareClientAgent and ThirdCareClientService. The next three entries list exactly
            // the same fifteen. No entry in the list names more product types than these four, and
            // CarCareStoreLite is still absent.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 1,
                ProcName = "T_M_GET_WORKTYPEINFO",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.ThirdCareClientStore,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTManager,
                        Utility.Product.ProductType.ThirdCareServerMangementSystem,
                        Utility.Product.ProductType.ThirdCareClientIns,
                        Utility.Product.ProductType.ThirdCareClientAgent,
                        Utility.Product.ProductType.FTService,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.ThirdCareClientService,
                        Utility.Product.ProductType.ThirdCareOther
                    },
                CreateSQL=Properties.Resources.T_M_GET_WORKTYPEINFO
            });

            // Uses the same fifteen product types and ExecuteIndex 1 as its neighbours. The script
            // text comes from the resource property with the same name as ProcName.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 1,
                ProcName = "SMS_PKG_V1",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.ThirdCareClientStore,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTManager,
                        Utility.Product.ProductType.ThirdCareServerMangementSystem,
                        Utility.Product.ProductType.ThirdCareClientIns,
                        Utility.Product.ProductType.ThirdCareClientAgent,
                        Utility.Product.ProductType.FTService,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.ThirdCareClientService,
                        Utility.Product.ProductType.ThirdCareOther
                    },
                CreateSQL=Properties.Resources.SMS_PKG_V1
            });

            // This name differs from the _NEW entry at the top only by suffix, so they are
            // separate entries with separate scripts. This one also reaches ThirdCareClientAgent
            // and ThirdCareClientService, which the _NEW entry does not.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 1,
                ProcName = "T_A_GET_SHOUYIDLY_bybilltype",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.ThirdCareClientStore,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTManager,
                        Utility.Product.ProductType.ThirdCareServerMangementSystem,
                        Utility.Product.ProductType.ThirdCareClientIns,
                        Utility.Product.ProductType.ThirdCareClientAgent,
                        Utility.Product.ProductType.FTService,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.ThirdCareClientService,
                        Utility.Product.ProductType.ThirdCareOther
                    },
                CreateSQL=Properties.Resources.T_A_GET_SHOUYIDLY_bybilltype
            });

            // Uses the same fifteen product types again. The resource property matches ProcName
            // here, as in most entries. The entries whose resource differs from ProcName are
            // exactly the second entry of each repeated name, and each of those takes a _V2
            // resource.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 1,
                ProcName = "T_A_GET_SHOUYIDLY_COUNT",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.ThirdCareClientStore,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTManager,
                        Utility.Product.ProductType.ThirdCareServerMangementSystem,
                        Utility.Product.ProductType.ThirdCareClientIns,
                        Utility.Product.ProductType.ThirdCareClientAgent,
                        Utility.Product.ProductType.FTService,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.ThirdCareClientService,
                        Utility.Product.ProductType.ThirdCareOther
                    },
                CreateSQL=Properties.Resources.T_A_GET_SHOUYIDLY_COUNT
            });

            // First of the T_M_GET_SYXMJB pair: it lists the core types and the base script.
            // Worked case: FTManager is in this set and not in the next, so it gets
            // T_M_GET_SYXMJB. ThirdCareClientService is only in the next set, so it gets
            // T_M_GET_SYXMJB_V2.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 1,
                ProcName = "T_M_GET_SYXMJB",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTManager,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.FTService,
                        Utility.Product.ProductType.FTDirector
                    },
                CreateSQL=Properties.Resources.T_M_GET_SYXMJB
            });

            // Second T_M_GET_SYXMJB entry, covering six ThirdCare types including
            // ThirdCareClientService, with the V2 script. None of these six appears in the
            // previous entry's set, so each product type matches at most one of the two entries.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 1,
                ProcName = "T_M_GET_SYXMJB",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ThirdCareClientAgent,
                        Utility.Product.ProductType.ThirdCareClientIns,
                        Utility.Product.ProductType.ThirdCareClientStore,
                        Utility.Product.ProductType.ThirdCareServerMangementSystem,
                        Utility.Product.ProductType.ThirdCareClientService,
                        Utility.Product.ProductType.ThirdCareOther
                    },
                CreateSQL=Properties.Resources.T_M_GET_SYXMJB_V2
            });

            // First of the T_A_GET_QICHEYD_new pair, split the same way as T_M_GET_SYXMJB. The
            // nine core types here get the base script, and ThirdCare types in the next entry get
            // the V2 script.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 1,
                ProcName = "T_A_GET_QICHEYD_new",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTManager,
                        Utility.Product.ProductType.FTService,
                        Utility.Product.ProductType.FTDirector
                    },
                CreateSQL=Properties.Resources.T_A_GET_QICHEYD_new
            });

            // Second T_A_GET_QICHEYD_new entry, with the same six ThirdCare types as the second
            // T_M_GET_SYXMJB entry. Unlike the plain T_A_GET_QICHEYD pair, this set includes
            // ThirdCareClientService. That product therefore gets an entry for the _new name but
            // none for the plain one.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 1,
                ProcName = "T_A_GET_QICHEYD_new",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ThirdCareClientAgent,
                        Utility.Product.ProductType.ThirdCareClientIns,
                        Utility.Product.ProductType.ThirdCareClientStore,
                        Utility.Product.ProductType.ThirdCareServerMangementSystem,
                        Utility.Product.ProductType.ThirdCareClientService,
                        Utility.Product.ProductType.ThirdCareOther
                    },
                CreateSQL=Properties.Resources.T_A_GET_QICHEYD_new_V2
            });

            // SupportSystems is an empty array here, not null, so iterating or searching it finds
            // no product type, and this entry names no product. Two entries with this name sit
            // next to each other, both empty. They differ only in the script resource: base here,
            // V2 next.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 1,
                ProcName = "T_M_UPDATE_GENERTEPRICES_BYDEFPRICE",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                    },
                CreateSQL=Properties.Resources.T_M_UPDATE_GENERTEPRICES_BYDEFPRICE
            });

            // Same name and same empty product set as the entry above, with the V2 script. Since
            // both sets are empty, the product set cannot tell these two apart. The only
            // differences are the script text and their position in the list.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 1,
                ProcName = "T_M_UPDATE_GENERTEPRICES_BYDEFPRICE",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                    },
                CreateSQL=Properties.Resources.T_M_UPDATE_GENERTEPRICES_BYDEFPRICE_V2
            });

            // ExecuteIndex 2 with an empty product set. It sits between index-1 entries, with two
            // above it and four below, which shows list order is not ExecuteIndex order. Ordering
            // by ExecuteIndex would move it after the T_A_GET_GHLSUB_BYBIZHONG_LS and reservation
            // entries.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 2,
                ProcName = "T_M_GET_LICENEXS_7DaysNotUsed",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                    },
                CreateSQL=Properties.Resources.T_M_GET_LICENEXS_7DaysNotUsed
            });

            // The only entry in the whole list that names CarCareStoreLite, and it names no other
            // product. CarCareStoreLite gets the base script here, while the next entry gives the
            // V2 script to the other products.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 1,
                ProcName = "T_A_GET_GHLSUB_BYBIZHONG_LS",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.CarCareStoreLite
                    },
                CreateSQL=Properties.Resources.T_A_GET_GHLSUB_BYBIZHONG_LS
            });

            // Second T_A_GET_GHLSUB_BYBIZHONG_LS entry, with fourteen product types: the
            // fifteen-type set of T_M_GET_WORKTYPEINFO less ThirdCareClientService, plus the V2
            // script. Worked case: CarCareStore matches here and not above, so it gets
            // T_A_GET_GHLSUB_BYBIZHONG_LS_V2. ThirdCareClientService matches neither entry.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 1,
                ProcName = "T_A_GET_GHLSUB_BYBIZHONG_LS",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.ThirdCareClientStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTManager,
                        Utility.Product.ProductType.ThirdCareServerMangementSystem,
                        Utility.Product.ProductType.ThirdCareClientIns,
                        Utility.Product.ProductType.ThirdCareClientAgent,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.FTService,
                        Utility.Product.ProductType.ThirdCareOther
                    },
                CreateSQL=Properties.Resources.T_A_GET_GHLSUB_BYBIZHONG_LS_V2
            });

            // Covers eight product types: the nine core types less FTManager, with no ThirdCare
            // type. Later comments call this the eight-type set, and most entries below use it;
            // where a later set differs, its comment says how.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 1,
                ProcName = "T_A_GET_RESERVATION_count",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.FTService
                    },
                CreateSQL=Properties.Resources.T_A_GET_RESERVATION_count
            });

            // Uses the same eight product types and ExecuteIndex 1 as the _count entry above, with
            // its own script resource.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 1,
                ProcName = "T_A_GET_RESERVATION_find",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.FTService
                    },
                CreateSQL=Properties.Resources.T_A_GET_RESERVATION_find
            });

            // The first index-2 entry with a non-empty product set; it uses the eight-type set.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 2,
                ProcName = "T_M_GET_6SYJIU",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.FTService
                    },
                CreateSQL=Properties.Resources.T_M_GET_6SYJIU
            });

            // Covers nine product types: the eight-type set plus FTManager, which equals the nine
            // core types. T_A_GET_DIANMINGLB_new and _new_byserial further down use this same set
            // at indexes 8 and 9.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 2,
                ProcName = "T_A_GET_DIANMINGLB",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.FTService,
                        Utility.Product.ProductType.FTManager
                    },
                CreateSQL=Properties.Resources.T_A_GET_DIANMINGLB
            });

            // ExecuteIndex 5, with a seven-type set: the eight-type set without CarCareStore.
            // Worked case: CarCareStore is absent here and in the _LS entry below. It is present
            // in the two payment entries that also use index 5.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 5,
                ProcName = "T_M_GET_VCDSTATUS",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.FTService
                    },
                CreateSQL=Properties.Resources.T_M_GET_VCDSTATUS
            });

            // The _LS counterpart, with the same seven product types and index 5 as
            // T_M_GET_VCDSTATUS. The two are separate names, so each has its own entry and script.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 5,
                ProcName = "T_M_GET_VCDSTATUS_LS",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.FTService
                    },
                CreateSQL=Properties.Resources.T_M_GET_VCDSTATUS_LS
            });

            // Index 5 again, but back to the eight-type set, which includes CarCareStore.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 5,
                ProcName = "T_B_CREATE_OWEPAYBC",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.FTService
                    },
                CreateSQL=Properties.Resources.T_B_CREATE_OWEPAYBC
            });

            // Same index and product set as the entry above. T_B_CREATE_TRANSPAYBC further down
            // has index 2, so it comes before this entry when ordered by ExecuteIndex, even though
            // it is added later.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 5,
                ProcName = "T_B_CANCEL_TRANSPAYBC",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.FTService
                    },
                CreateSQL=Properties.Resources.T_B_CANCEL_TRANSPAYBC
            });

            // Index 2 with the eight-type set. Every entry from here through T_M_GET_DLGC_LS
            // shares this index and this set.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 2,
                ProcName = "T_P_GET_SHOUYIYJYC",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.FTService
                    },
                CreateSQL=Properties.Resources.T_P_GET_SHOUYIYJYC
            });

            // Its _LS counterpart, T_M_GET_DLGC_LS, is a separate entry later in the same index-2
            // run, with its own resource.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 2,
                ProcName = "T_M_GET_DLGC",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.FTService
                    },
                CreateSQL=Properties.Resources.T_M_GET_DLGC
            });

            // Its _LS counterpart, T_M_GET_SYRYBK_LS, is the last entry of the list, with the same
            // index 2 and eight-type set.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 2,
                ProcName = "T_M_GET_SYRYBK",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.FTService
                    },
                CreateSQL=Properties.Resources.T_M_GET_SYRYBK
            });

            // Its _LS counterpart appears further down in the same run, with the same index and
            // product set.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 2,
                ProcName = "T_M_GET_CHECHANGXXJBINFO",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.FTService
                    },
                CreateSQL=Properties.Resources.T_M_GET_CHECHANGXXJBINFO
            });

            // Shares the DIANMINGXQ stem with T_M_GET_DIANMINGXQ further down. That entry has
            // index 8 and adds FTManager; the two are distinct names and entries.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 2,
                ProcName = "T_M_GET_DIANMINGXQ_BYBILLID",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.FTService
                    },
                CreateSQL=Properties.Resources.T_M_GET_DIANMINGXQ_BYBILLID
            });

            // Compared with T_B_CREATE_OWEPAYBC, which has index 5, this entry has index 2, with
            // the same eight product types.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 2,
                ProcName = "T_B_CREATE_TRANSPAYBC",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.FTService
                    },
                CreateSQL=Properties.Resources.T_B_CREATE_TRANSPAYBC
            });

            // Same index and product set as its neighbours. This name has a single entry with no
            // ThirdCare split, so no ThirdCare product matches it.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 2,
                ProcName = "T_A_GET_QICHEYD_newbyserialno",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.FTService
                    },
                CreateSQL=Properties.Resources.T_A_GET_QICHEYD_newbyserialno
            });

            // Index 2 with the eight-type set. T_A_GET_SHOUYIDLY, at index 8 further down, is a
            // separate name whose set also includes FTManager.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 2,
                ProcName = "T_A_GET_SHOUYIDLY_BYBILLNO_LS",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.FTService
                    },
                CreateSQL=Properties.Resources.T_A_GET_SHOUYIDLY_BYBILLNO_LS
            });

            // The _LS counterpart of T_M_GET_CHECHANGXXJBINFO, with the same index and product
            // set, pointing at its own script resource.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 2,
                ProcName = "T_M_GET_CHECHANGXXJBINFO_LS",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.FTService
                    },
                CreateSQL=Properties.Resources.T_M_GET_CHECHANGXXJBINFO_LS
            });

            // T_M_GET_SYGZTJB, added later at index 8, includes FTManager in its set; this _LS
            // entry does not.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 2,
                ProcName = "T_M_GET_SYGZTJB_LS",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.FTService
                    },
                CreateSQL=Properties.Resources.T_M_GET_SYGZTJB_LS
            });

            // The _LS counterpart of T_P_GET_SHOUYIYJYC, with the same index 2 and the same
            // product set.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 2,
                ProcName = "T_P_GET_SHOUYIYJYC_LS",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.FTService
                    },
                CreateSQL=Properties.Resources.T_P_GET_SHOUYIYJYC_LS
            });

            // The last entry of the contiguous index-2 run that started at T_P_GET_SHOUYIYJYC.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 2,
                ProcName = "T_M_GET_DLGC_LS",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.FTService
                    },
                CreateSQL=Properties.Resources.T_M_GET_DLGC_LS
            });

            // Index 8 starts a run of four entries that use the nine core types. Worked case:
            // FTManager matches this entry but not the index-2 T_M_GET_DIANMINGXQ_BYBILLID entry.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 8,
                ProcName = "T_M_GET_DIANMINGXQ",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.FTService,
                        Utility.Product.ProductType.FTManager
                    },
                CreateSQL=Properties.Resources.T_M_GET_DIANMINGXQ
            });

            // Index 8 with the nine core types, so FTManager is included here.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 8,
                ProcName = "T_A_GET_SHOUYIDLY",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.FTService,
                        Utility.Product.ProductType.FTManager
                    },
                CreateSQL=Properties.Resources.T_A_GET_SHOUYIDLY
            });

            // Index 8 with the nine core types; the _LS counterpart above has index 2 and leaves
            // FTManager out.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 8,
                ProcName = "T_M_GET_SYGZTJB",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.FTService,
                        Utility.Product.ProductType.FTManager
                    },
                CreateSQL=Properties.Resources.T_M_GET_SYGZTJB
            });

            // The last of the four index-8 entries; it uses the same nine-type set as
            // T_A_GET_DIANMINGLB at index 2.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 8,
                ProcName = "T_A_GET_DIANMINGLB_new",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.FTService,
                        Utility.Product.ProductType.FTManager
                    },
                CreateSQL=Properties.Resources.T_A_GET_DIANMINGLB_new
            });

            // Carries 9, the highest ExecuteIndex in the list, and uses the nine core types.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 9,
                ProcName = "T_A_GET_DIANMINGLB_new_byserial",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.FTService,
                        Utility.Product.ProductType.FTManager
                    },
                CreateSQL=Properties.Resources.T_A_GET_DIANMINGLB_new_byserial
            });

            // Added last but has ExecuteIndex 2, lower than the index-8 and index-9 entries before
            // it. List position and ExecuteIndex disagree here as well.
            this._proclist.Add(new ProcedureInfo
            {
                ExecuteIndex = 2,
                ProcName = "T_M_GET_SYRYBK_LS",
                SupportSystems = new Tiger.Utility.Product.ProductType[] {
                        Utility.Product.ProductType.ErpPortal,
                        Utility.Product.ProductType.CarCareStore,
                        Utility.Product.ProductType.CarCareAgent,
                        Utility.Product.ProductType.YCManager,
                        Utility.Product.ProductType.YCService,
                        Utility.Product.ProductType.YCDirector,
                        Utility.Product.ProductType.FTDirector,
                        Utility.Product.ProductType.FTService
                    },
                CreateSQL=Properties.Resources.T_M_GET_SYRYBK_LS
            });
        }

        /// <summary>
        /// Asks the JIT not to inline this method; the attribute does not change what the
        /// constructor does.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static ProcDefinitions() {
            // The runtime runs this once, before the first access to a static member such as
            // Instance, and makes other threads wait until it finishes. The list is therefore
            // built a single time even under concurrent first use. Because the class declares an
            // explicit static constructor, that run happens at first use rather than at an earlier
            // moment the runtime might choose.
            _instance = new ProcDefinitions();
        }

        /// <summary>
        /// Holds the single instance. It has no field initializer and is assigned only by the
        /// static constructor, which runs before any code can read it through Instance.
        /// </summary>
        private static ProcDefinitions _instance;

        /// <summary>
        /// The backing list returned by Procdures. It is assigned once in the private constructor
        /// and never replaced, though its contents can still be changed through the reference that
        /// Procdures hands out.
        /// </summary>
        private List<ProcedureInfo> _proclist;
    }
}
