/*
 * Gates individual features behind license checks and runs caller-supplied work only after the
 * license stores are refreshed. Each CheckFor...License method forwards to a WithoutProxy twin,
 * which calls ExecutionServices.ExecuteMethod with a feature-specific identifier, a second
 * identifier shared by every check, and an empty argument array, so what a check decides comes
 * entirely from that call. The launch helpers at the end take a delegate, call VerifyStores first,
 * and then invoke the delegate. If the delegate throws NotLicensedException or
 * LicenseProxyException, the helpers show one fixed message box and, where they return a value,
 * return false. No state is kept between calls, so the only required order is that VerifyStores
 * runs before each delegate.
 */
using Ac.Gui.Forms;
using Sp.Agent;
using Sp.Agent.Execution;
using Slps.Engine.Execution.Internal;
using System;
using System.Runtime.CompilerServices;
using System.Linq;
using System.Windows.Forms;

// ReSharper disable ArrangeThisQualifier
namespace MilaTix.Licensing
{
    /// <summary>
    /// Static class with no fields, so nothing is cached: every check and every launch repeats its
    /// full work each time it is called.
    /// </summary>
    public static class Licenses
    {
        /// <summary>
        /// Public entry for one feature check that forwards straight to its WithoutProxy twin.
        /// Because it takes no arguments and returns nothing, it matches System.Action and can be
        /// handed to LaunchProtectedTool or IsSpLicenceValid. No exception is caught here, so
        /// whatever the twin throws reaches the caller unchanged.
        /// </summary>
        public static void CheckForCncExporterLicense()
        {
            CheckForCncExporterLicenseWithoutProxy();
            return;

        }
        /// <summary>
        /// NoInlining stops the JIT from merging this body into CheckForCncExporterLicense, so this
        /// method stays a separate frame on the call stack while ExecuteMethod runs. Every
        /// WithoutProxy method in the class carries the same attribute; keep it when adding a new
        /// one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForCncExporterLicenseWithoutProxy()
        {
            // The check passes no parameters. Every WithoutProxy method in the class builds this
            // same empty array, so the features are told apart only by the first identifier in the
            // call below.
            var arguments = new object[] { };
            // The first string differs for each feature. The second string and the null arguments
            // are identical in every check method here. To add a feature, copy a pair of methods
            // and change only the method names and the first identifier. Reusing an identifier
            // from another method would make two differently named checks ask about the same
            // thing.
            ExecutionServices.ExecuteMethod(null, "BA80456D823745898EFFC7CEEC5BE0CA", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// Wrapper whose WithoutProxy twin is private. This method is therefore the only route from
        /// outside the class to this check, unlike most other features, whose twins are public.
        /// </summary>
        public static void CheckForCncMetalExporterLicense()
        {
            CheckForCncMetalExporterLicenseWithoutProxy();
            return;

        }
        /// <summary>
        /// Private, but otherwise the same pattern as the other twins. NoInlining still keeps it as
        /// its own frame below the public wrapper.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void CheckForCncMetalExporterLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            // Differs from the checks before and after it only in its first identifier. The call
            // shape, argument array and shared second identifier are unchanged.
            ExecutionServices.ExecuteMethod(null, "08ACE382DEA74B48A6DCA2658756EB05", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// Check for the Bvx exporter. It is independent of the Bvx2 paneling exporter check
        /// further down, which uses its own identifier, and neither method calls the other.
        /// </summary>
        public static void CheckForHundeggerBvxExporterLicense()
        {
            CheckForHundeggerBvxExporterLicenseWithoutProxy();
            return;

        }
        /// <summary>
        /// Public like most WithoutProxy methods, so callers may skip the wrapper. Both routes end
        /// in the same ExecuteMethod call with the same identifiers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForHundeggerBvxExporterLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "237825DA9B1B47E9B310BAD5EE928591", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// Pro cut-opening check. The Free cut-opening check further down is a separate method with
        /// a separate identifier, so passing one check implies nothing about the other.
        /// </summary>
        public static void CheckForCutOpeningProLicense()
        {
            CheckForCutOpeningProLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForCutOpeningProLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "F27AC43D0D084767BFFC3BE0106E08B5", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// Like every wrapper in the class, this one adds no logic between the caller and its twin.
        /// Any exception raised by the check reaches the caller as it is.
        /// </summary>
        public static void CheckForExcel2RLicense()
        {
            CheckForExcel2RLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForExcel2RLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "7BEFF4903A984406A5E2C2615A4778DF", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// FabWindow check. It is distinct from the SmartWindow check that follows, and each makes
        /// its own ExecuteMethod call with its own first identifier.
        /// </summary>
        public static void CheckForFabWindowLicense()
        {
            CheckForFabWindowLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForFabWindowLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "B1B6AA95B4EE4D45A9A59E22F75082E2", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForSmartWindowLicense()
        {
            CheckForSmartWindowLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForSmartWindowLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "FFB6DDF5765043E3A6FC31D3E1BFCA29", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// Another single-feature wrapper. The SmartAssemblies check stands alone and is not
        /// consulted by any other check method in the class.
        /// </summary>
        public static void CheckForSmartAssembliesLicense()
        {
            CheckForSmartAssembliesLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForSmartAssembliesLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "720B8213D83448DBA59994B804BF1C9F", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForSmartHelpLicense()
        {
            CheckForSmartHelpLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForSmartHelpLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "83360B50C0844A49AE616BAD721CB046", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// Base SmartBrowser check. The Free, Power, Pro and Simple SmartBrowser checks further
        /// down are distinct methods with distinct identifiers, and this method calls none of them.
        /// </summary>
        public static void CheckForSmartBrowserLicense()
        {
            CheckForSmartBrowserLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForSmartBrowserLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "46E6354E9B2A46E5ADD66FAA30571449", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForBimTreeLicense()
        {
            CheckForBimTreeLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForBimTreeLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "1DD5167A8EA741FA8181B8842C36478C", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// FloorPanelLayout check. It is separate from the plain Floor check and the floor variants
        /// below, and from RoofPanelLayout, even though the names overlap.
        /// </summary>
        public static void CheckForFloorPanelLayoutLicense()
        {
            CheckForFloorPanelLayoutLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForFloorPanelLayoutLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "EED93E6F7E414B22B1B6130F4243EF2E", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForPanelPackerLicense()
        {
            CheckForPanelPackerLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForPanelPackerLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "E87C49E4F3214A8B85C878140CABDA6E", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// BeamReinforcement is one of three reinforcement checks, with ColumnReinforcement and
        /// WallReinforcement further down. Each one gates only its own identifier.
        /// </summary>
        public static void CheckForBeamReinforcementLicense()
        {
            CheckForBeamReinforcementLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForBeamReinforcementLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "58CF6CF8F68C4D35806B0DAC0C7E379F", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForBuildingEnergyLicense()
        {
            CheckForBuildingEnergyLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForBuildingEnergyLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "D31179CED6FE4B09BBD755540BEE8CE1", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// WoodFramingClt check. It is unrelated in code to the Clt exporter check further down,
        /// which has its own identifier.
        /// </summary>
        public static void CheckForWoodFramingCltLicense()
        {
            CheckForWoodFramingCltLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForWoodFramingCltLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "0B504C2AE6394BB8AA4DFAE02884C398", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForColumnReinforcementLicense()
        {
            CheckForColumnReinforcementLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForColumnReinforcementLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "90339E2360D6455082E3635250ABE4F2", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// SmartDocumentation check, reached through the usual wrapper-to-twin forwarding with no
        /// extra steps.
        /// </summary>
        public static void CheckForSmartDocumentationLicense()
        {
            CheckForSmartDocumentationLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForSmartDocumentationLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "DF5B5BEBD2BB4317954E378C7FDBBE84", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForDynamicLegendLicense()
        {
            CheckForDynamicLegendLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForDynamicLegendLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "FC4B8E4E75814B759EC0594B85442311", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// Plain Floor check. FloorM, FloorC, FloorLt and FloorSip below each make their own call,
        /// so a pass here does not cover them and a failure here does not block them.
        /// </summary>
        public static void CheckForFloorLicense()
        {
            CheckForFloorLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForFloorLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "ADC1DCEDC30F4855B297FF00EFED8AFE", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForInsertElementsLicense()
        {
            CheckForInsertElementsLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForInsertElementsLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "256B926289844294B5113C39728B4251", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForRasManagerLicense()
        {
            CheckForRasManagerLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForRasManagerLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "356EE76812F64FB59CEDD99AD8762E04", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// Plain Roof check. RoofM, RoofMSandwichPanels and RoofSip further down are separate
        /// checks with their own identifiers.
        /// </summary>
        public static void CheckForRoofLicense()
        {
            CheckForRoofLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForRoofLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "59D1EB3345744E0190867A8B85CC5B15", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForSmartConnectionsLicense()
        {
            CheckForSmartConnectionsLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForSmartConnectionsLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "1509D7EA92AF4117928F240AE90E2E13", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForSmartDiffusersLicense()
        {
            CheckForSmartDiffusersLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForSmartDiffusersLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "D675D9E8218E41EEA75CA664013AAFF6", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// SmartDimensions check, following the same forwarding pattern as its neighbors.
        /// </summary>
        public static void CheckForSmartDimensionsLicense()
        {
            CheckForSmartDimensionsLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForSmartDimensionsLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "2FF2E2EDF086436895C51D0DEAD7DB07", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForSmartFloorsLicense()
        {
            CheckForSmartFloorsLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForSmartFloorsLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "AC2307DC8B354E41ACE5EC861BDBFFC6", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// SmartHangers check. MepHangersNew further down is a different method with a different
        /// identifier and is not called from here.
        /// </summary>
        public static void CheckForSmartHangersLicense()
        {
            CheckForSmartHangersLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForSmartHangersLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "3F1F34DCB20944B1BBF24352858ABC3A", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForSmartSelectLicense()
        {
            CheckForSmartSelectLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForSmartSelectLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "68C5F7DFFF7D4136A85FB2F564705301", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForSmartSheetsLicense()
        {
            CheckForSmartSheetsLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForSmartSheetsLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "058131F2084048F79DB0DFA51D6B31D6", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForSmartSprinklersLicense()
        {
            CheckForSmartSprinklersLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForSmartSprinklersLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "8CFB5FEA61974F9FA4DE9B482AF0AF0C", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// SmartViews check. Note the capital V. CheckForSmartviewsSipLicense further down uses a
        /// lowercase v and is a separate check, not a variant reached from this one.
        /// </summary>
        public static void CheckForSmartViewsLicense()
        {
            CheckForSmartViewsLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForSmartViewsLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "27DF833E7B884DC883FD8CDF55BE37E4", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForSmartWallsLicense()
        {
            CheckForSmartWallsLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForSmartWallsLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "39CFCFBB6D484C86A3750EAA813B9919", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// SortCope and SortMark are adjacent but independent checks, each with its own first
        /// identifier.
        /// </summary>
        public static void CheckForSortCopeLicense()
        {
            CheckForSortCopeLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForSortCopeLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "4055973B6BF341A489D626B22B17CBD2", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForSortMarkLicense()
        {
            CheckForSortMarkLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForSortMarkLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "7E86F6841B7045F8A72BF0636F929739", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// UValue check, a single-feature wrapper like the others.
        /// </summary>
        public static void CheckForUValueLicense()
        {
            CheckForUValueLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForUValueLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "128481CE659C43F4A5AD1D534B7FD5AD", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// Plain Wall check. The wall variants further down, such as WallM, WallLt, WallSip,
        /// WallOak and the WallM sub-variants, each have their own call and are not implied by this
        /// one.
        /// </summary>
        public static void CheckForWallLicense()
        {
            CheckForWallLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForWallLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "7190D355A7D7454C91E680537B04E802", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForWallReinforcementLicense()
        {
            CheckForWallReinforcementLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForWallReinforcementLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "46BCC2D4DE7949AE8EAFB9E51E9A67DF", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// RoofPanelLayout check, separate from FloorPanelLayout and from the plain Roof check.
        /// </summary>
        public static void CheckForRoofPanelLayoutLicense()
        {
            CheckForRoofPanelLayoutLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForRoofPanelLayoutLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "C5726C96D668425FA5FCB4E2E3C832CA", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// RHeating check, reached through the usual wrapper with no added handling.
        /// </summary>
        public static void CheckForRHeatingLicense()
        {
            CheckForRHeatingLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForRHeatingLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "B54E04320BD54FC5A3B4138C866EC049", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// Bvx2 paneling exporter check, independent of the earlier Bvx exporter check.
        /// </summary>
        public static void CheckForHundeggerBvx2PanelingExporterLicense()
        {
            CheckForHundeggerBvx2PanelingExporterLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForHundeggerBvx2PanelingExporterLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "0B0290ED3F2345F1A96E41F033EF7C9A", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForRandekExporterLicense()
        {
            CheckForRandekExporterLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForRandekExporterLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "18A2CFB9DD964301A37E9EB46AE88FCA", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// The exporter checks in this stretch (Btlx, Btl, BtlClt, Wup, WupMetal) each have a
        /// distinct first identifier, so each export format is gated on its own.
        /// </summary>
        public static void CheckForWeinmannBtlxExporterLicense()
        {
            CheckForWeinmannBtlxExporterLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForWeinmannBtlxExporterLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "952DE9BC37004CE889C0FA7262C77A22", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForWeinmannBtlExporterLicense()
        {
            CheckForWeinmannBtlExporterLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForWeinmannBtlExporterLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "F64C1B51E46948C2ADCD612762A7CE15", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// Clt variant of the Btl exporter check. The plain Btl exporter check above is not
        /// consulted.
        /// </summary>
        public static void CheckForWeinmannBtlCltExporterLicense()
        {
            CheckForWeinmannBtlCltExporterLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForWeinmannBtlCltExporterLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "CAD29A983E194D1E86400E923FBF3899", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForWeinmannWupExporterLicense()
        {
            CheckForWeinmannWupExporterLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForWeinmannWupExporterLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "AC5ED8039D7845108738683F7ACA7D15", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// Metal variant of the Wup exporter check. Like CncMetal, it is a separate check rather
        /// than an extension of the non-metal one.
        /// </summary>
        public static void CheckForWeinmannWupMetalExporterLicense()
        {
            CheckForWeinmannWupMetalExporterLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForWeinmannWupMetalExporterLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "1CF5B9D8BC36409584143D5DF4619CB2", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// Cdt4 exporter check, separate from the earlier exporter check that shares the prefix of
        /// its name.
        /// </summary>
        public static void CheckForRandekCdt4ExporterLicense()
        {
            CheckForRandekCdt4ExporterLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForRandekCdt4ExporterLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "176BEA8ECDCB4A5C9CB75004CEABE58D", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// Easyframe exporter check. The Ezx variant that follows has its own identifier.
        /// </summary>
        public static void CheckForEasyframeExporterLicense()
        {
            CheckForEasyframeExporterLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForEasyframeExporterLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "DF27CC2B13E4438897627D81D80725C0", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForEasyframeEzxExporterLicense()
        {
            CheckForEasyframeEzxExporterLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForEasyframeEzxExporterLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "A213D5E31D044261812E9131C3FD870B", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// SpidaSsf exporter check, a plain forwarding wrapper.
        /// </summary>
        public static void CheckForSpidaSsfExporterLicense()
        {
            CheckForSpidaSsfExporterLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForSpidaSsfExporterLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "A7778B62766D40EA81159C18722F4103", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// In4HornetSaw check, with the same forwarding and no local handling.
        /// </summary>
        public static void CheckForIn4HornetSawLicense()
        {
            CheckForIn4HornetSawLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForIn4HornetSawLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "5BCC0B3D06EE4DCFB93A818BEFD6D1B1", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForMitekEhxExporterLicense()
        {
            CheckForMitekEhxExporterLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForMitekEhxExporterLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "03B09A1D286C4986ABF6861D89E9A1D4", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// PostBeamFraming check, a single-feature wrapper.
        /// </summary>
        public static void CheckForPostBeamFramingLicense()
        {
            CheckForPostBeamFramingLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForPostBeamFramingLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "43C2124B87A0458F99B7FCD4E2A3AD3F", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// Free cut-opening check. It is independent of CheckForCutOpeningProLicense above, so code
        /// that accepts either must call both itself.
        /// </summary>
        public static void CheckForCutOpeningFreeLicense()
        {
            CheckForCutOpeningFreeLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForCutOpeningFreeLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "2104E8AB74394128ADD1F66422D80DFF", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// FloorM check, one of the floor variants. It does not fall back to the plain Floor check.
        /// </summary>
        public static void CheckForFloorMLicense()
        {
            CheckForFloorMLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForFloorMLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "A55B4ED523DA419EA08C7E18EEEECEF6", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForFloorCLicense()
        {
            CheckForFloorCLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForFloorCLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "3C66874846A744BBAA7E9D8A7ADECB1B", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForFloorLtLicense()
        {
            CheckForFloorLtLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForFloorLtLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "1C8DAF6BB9AB4C73A5A0DA675F6D802F", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// FloorSip check. Like the other Sip checks (RoofSip, WallSip, SmartviewsSip), it uses its
        /// own identifier.
        /// </summary>
        public static void CheckForFloorSipLicense()
        {
            CheckForFloorSipLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForFloorSipLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "DF5EF2CF10E14D8A9B5C434F318258B2", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForRoofMLicense()
        {
            CheckForRoofMLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForRoofMLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "8C7D7467996B4C2D982BE70DC9E4B073", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// Sandwich-panel roof check, separate from RoofM above and from the wall sandwich-panel
        /// check further down.
        /// </summary>
        public static void CheckForRoofMSandwichPanelsLicense()
        {
            CheckForRoofMSandwichPanelsLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForRoofMSandwichPanelsLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "162A9DCE974E4446B196F0C4EDE3BB01", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForRoofSipLicense()
        {
            CheckForRoofSipLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForRoofSipLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "334C33C50A8F4CA386EF01EA54783AF7", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// Free SmartBrowser check. It and the Power, Pro and Simple checks that follow are
        /// independent of one another and of the base SmartBrowser check.
        /// </summary>
        public static void CheckForSmartBrowserFreeLicense()
        {
            CheckForSmartBrowserFreeLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForSmartBrowserFreeLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "B3914AF521CB42AABF7CAC2CDAE21556", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForSmartBrowserPowerLicense()
        {
            CheckForSmartBrowserPowerLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForSmartBrowserPowerLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "264D63C479E942E18D8DE85CBAE15992", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForSmartBrowserProLicense()
        {
            CheckForSmartBrowserProLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForSmartBrowserProLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "72CF042FDE544EE9A6D7BB1140AA9A8C", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForSmartBrowserSimpleLicense()
        {
            CheckForSmartBrowserSimpleLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForSmartBrowserSimpleLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "A8E2547D0C2645CC9A2F79CED4B897EC", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// LibraryManager check, a plain wrapper around its twin.
        /// </summary>
        public static void CheckForLibraryManagerLicense()
        {
            CheckForLibraryManagerLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForLibraryManagerLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "FD9E3C7246BC407088EE91CF3607D6C8", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// MepHangersNew check. It is distinct from SmartHangers and has its own identifier.
        /// </summary>
        public static void CheckForMepHangersNewLicense()
        {
            CheckForMepHangersNewLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForMepHangersNewLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "7E8C46E8982245E99D279A3F602F9184", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// Lowercase-v SmartviewsSip check. It is distinct from CheckForSmartViewsLicense, so
        /// renaming one to match the other would merge two different methods.
        /// </summary>
        public static void CheckForSmartviewsSipLicense()
        {
            CheckForSmartviewsSipLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForSmartviewsSipLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "71B9ED769F8D4A4099564F1B4D163B9D", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// WallM check. The WallM sub-variants further down (Rockzero, SandwichPanels,
        /// CurtainWalls, Ventilated) are not called from here.
        /// </summary>
        public static void CheckForWallMLicense()
        {
            CheckForWallMLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForWallMLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "549122DE060C47B69A2E112FCDF02A1D", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForWallLtLicense()
        {
            CheckForWallLtLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForWallLtLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "9BAF8B149F094BE68B32F4C8941EF15F", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// Rockzero sub-variant of WallM, a separate check with its own identifier.
        /// </summary>
        public static void CheckForWallMRockzeroLicense()
        {
            CheckForWallMRockzeroLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForWallMRockzeroLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "DCBA9379655F4958A079C9DDB865A698", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForWallMSandwichPanelsLicense()
        {
            CheckForWallMSandwichPanelsLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForWallMSandwichPanelsLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "3CF010082FBF4A9EA5F275CDDE644C8A", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForWallSipLicense()
        {
            CheckForWallSipLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForWallSipLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "74312BA766ED48FD8CF9F6CA052BB3CB", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// WallOak check, a single-feature wrapper.
        /// </summary>
        public static void CheckForWallOakLicense()
        {
            CheckForWallOakLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForWallOakLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "7A65337124B541E491C480AE653D0163", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// CurtainWalls sub-variant of WallM, checked independently of WallM itself.
        /// </summary>
        public static void CheckForWallMCurtainWallsLicense()
        {
            CheckForWallMCurtainWallsLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForWallMCurtainWallsLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "73F82AD448E043AE8AD3DFCAE8B4A860", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForWallMVentilatedLicense()
        {
            CheckForWallMVentilatedLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForWallMVentilatedLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "C9FA91C946D446A1A142EB2239D6A99C", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// TrussRt check. TrussM and TrussLt that follow are separate checks.
        /// </summary>
        public static void CheckForTrussRtLicense()
        {
            CheckForTrussRtLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForTrussRtLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "514997896E094C6EBDF53727C997CADC", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForTrussMLicense()
        {
            CheckForTrussMLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForTrussMLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "FCB30A463B80432D84CB428A74C968AE", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForTrussLtLicense()
        {
            CheckForTrussLtLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForTrussLtLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "6F75C8FF6F5740E7BE46259602A6C8B9", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// Plain Rafter check. RafterM that follows makes its own call.
        /// </summary>
        public static void CheckForRafterLicense()
        {
            CheckForRafterLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForRafterLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "EC28B1F0A0754DADB99D54BA5D52F6DA", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForRafterMLicense()
        {
            CheckForRafterMLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForRafterMLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "646127B2D91442B9A7BB2E47820724D5", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// SmartCode check, one of the last single-feature wrappers before the launch helpers.
        /// </summary>
        public static void CheckForSmartCodeLicense()
        {
            CheckForSmartCodeLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForSmartCodeLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "8F8FC63CC8C140AB9D1464F8D792E91A", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        public static void CheckForSmartCoordinatesLicense()
        {
            CheckForSmartCoordinatesLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForSmartCoordinatesLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "6E0DA0B449564FD08E3C952DEB57C00B", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// SmartFilter check, following the same pattern as the checks around it.
        /// </summary>
        public static void CheckForSmartFilterLicense()
        {
            CheckForSmartFilterLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForSmartFilterLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "C864A546557C4851A4EB32006478AD70", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }
        /// <summary>
        /// SmartReview check. It is the last generated pair before the launch and verification
        /// helpers.
        /// </summary>
        public static void CheckForSmartReviewLicense()
        {
            CheckForSmartReviewLicenseWithoutProxy();
            return;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckForSmartReviewLicenseWithoutProxy()
        {
            var arguments = new object[] { };
            ExecutionServices.ExecuteMethod(null, "ADE8E9FAE7534488BB49CBEC0AC10F5C", "2E3D2F7860C1695417E427F025E997B0",
                arguments, null, null);
        }

        /// <summary>
        /// Runs the given method after refreshing the license stores. If the license check fails, a message box
        /// tells the user that no license is available for the feature.
        /// </summary>
        /// <param name="startMethod">The method to start if the license is available</param>
        public static void LaunchProtectedTool(System.Action startMethod)
        {
            // The try covers the null test, VerifyStores and the delegate, so exceptions from the
            // tool's own work are handled here as well, not only those from a license check.
            try
            {
                // A null delegate returns silently: no store refresh, no message and no exception.
                if (startMethod == null) return;
                // VerifyStores discards its own failures, so this line never stops the launch, and
                // the delegate always runs after it.
                VerifyStores();
                // Work the delegate completes before it throws is not undone. The catches below
                // only decide which message the user sees.
                startMethod.Invoke();
            }
            catch (Exception exception) when (exception is NotLicensedException || exception is LicenseProxyException)
            {
                // The exception filter picks out the two license exception types before the
                // general catch can see them. The text is fixed and does not name the feature that
                // failed.
                Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage1(
                "You don't have a license for this feature. Please check your Licensing Status.", MessageBoxIcon.Exclamation, true, false);
            }
            catch (Exception exception)
            {
                // Any other exception from the delegate is passed to ExceptionHandler, and the
                // method then returns normally, so the caller never sees it.
                ExceptionHandler.Show(exception);
            }
        }

        /// <summary>
        /// Runs the given function after refreshing the license stores. If the license check fails, a message box
        /// tells the user that no license is available for the feature.
        /// </summary>
        /// <param name="startMethod">The method to start if the license is available</param>
        public static bool LaunchProtectedToolFunction(Func<bool> startMethod)
        {
            // Same flow as LaunchProtectedTool, but it reports the outcome as a bool: false for a
            // null delegate or any caught exception, true otherwise.
            try
            {
                // Null yields false before VerifyStores runs and without a message box. A caller
                // can tell this case apart from a license failure only because no message appears.
                if (startMethod == null) return false;
                // Stores are refreshed before every invocation, and any failure is discarded
                // inside VerifyStores.
                VerifyStores(); 
                // The result below depends only on this call completing. A delegate that returns
                // false without throwing still leads to true.
                startMethod.Invoke();
                return true;
            }
            catch (Exception exception) when (exception is NotLicensedException || exception is LicenseProxyException)
            {
                // After the message is shown, control leaves the catch and reaches the final
                // return false.
                Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage1(
                "You don't have a license for this feature. Please check your Licensing Status.", MessageBoxIcon.Exclamation, true, false);
                
            }
            catch (Exception exception)
            {
                // Unexpected exceptions are shown through ExceptionHandler and also end in the
                // final return false.
                ExceptionHandler.Show(exception);
            }
            
            // Reached only through one of the two catches, since the try body either returns early
            // or returns true.
            return false;
        }
        
        /// <summary>
        /// Runs a check delegate after refreshing the stores and reports whether it completed. It
        /// has no general catch, so any exception other than the two license types propagates to
        /// the caller.
        /// </summary>
        public static bool IsSpLicenceValid(Action checkLicence)
        {
            try
            {
                // A null check delegate gives false, with no store refresh and no message.
                if (checkLicence == null) return false;
                VerifyStores(); 
                // A delegate that returns normally counts as a valid license. For example, passing
                // CheckForRoofLicense gives true exactly when that check does not throw.
                checkLicence.Invoke();
                return true;
            }
            catch (Exception exception) when (exception is NotLicensedException || exception is LicenseProxyException)
            {
                // A failed probe still shows the message box, so even a background check through
                // this method will prompt the user.
                Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage1(
                    "You don't have a license for this feature. Please check your Licensing Status.", MessageBoxIcon.Exclamation, true, false);
                
            }
            
            // Reached only after the license-exception catch. Other exceptions have already left
            // the method.
            return false;
        }

        /// <summary>
        /// Prepares the license stores before any delegate runs. All failures are swallowed, so the
        /// delegate itself decides the outcome.
        /// </summary>
        private static void VerifyStores()
        {
            try
            {
                // Both calls share one try. If this verification throws, the acquire on the next
                // line is skipped, and execution still continues normally afterwards.
                SpAgent.Configuration.VerifyStoresInitialized();
                // The selector ignores its argument ls and always returns an empty sequence of
                // strings, so the acquire is given no names.
                SpAgent.Distributed.Acquire(ls => Enumerable.Empty<string>());
            }
            catch
            {
                // ignored
            }
        }

        private static void CheckForLicenseWithProxy(string featureName)
        {
        }

        /// <summary>
        /// Private, so only code inside Licenses can construct or throw it. The filters in the
        /// launch methods treat it exactly like NotLicensedException.
        /// </summary>
        private class LicenseProxyException : Exception
        {
            public LicenseProxyException()
            {
            }
        }
    }
}

// ReSharper restore ArrangeThisQualifier
