/*
 * Lets the user view and pick a locomotive symbol for one object under two protocols: a RailCom
 * type with its icon, and an mfx icon. Selectors get string lists, and the chosen strings are
 * mapped back to enum values. The constructor stores the object, then InitArrays builds the fixed
 * category arrays and calls SetRailComLocomotives, which fills the icons offered for the object's
 * current RailCom type. Setting the RailCom type writes it to the object and rebuilds that list,
 * so the icon choices follow the chosen type. Setters write to the object only when IsLoaded is
 * true and the object implements the matching interface; otherwise the type and mfx setters raise
 * PropertyChanged so the shown selection is read back from the object.
 */
using BrilaTor.Enums.Mfx;
using BrilaTor.Enums.RailCom;
using BrilaTor.Translation;
using PriteDor.Interfaces.Project.Protocol;
using System;
using System.Collections.Generic;

namespace PriteDor.ViewModels.Information
{
    /// <summary>
    /// The wrapped object is held as object and tested against IRailcom and IMfx on every access,
    /// so one object may expose either protocol, both, or neither. Members tied to a missing
    /// interface return an empty string, false, or a configuration view model built from null.
    /// </summary>
    public class SymbolViewModel : BaseViewModel
    {
        /// <summary>
        /// Only the constructor assigns it; railComLocomotives is built from this object's RailCom
        /// type, so a different object would also need SetRailComLocomotives to run again.
        /// </summary>
        public object CurrentObject { get; private set; }
        public SymbolViewModel(object currentObject)
        {
            // Must be assigned before InitArrays, because InitArrays ends in
            // SetRailComLocomotives, which reads CurrentObject to pick the icon category.
            CurrentObject = currentObject;
            InitArrays();
            Title = Translation.GetTranslation("title.locomotiveSymbol");
        }

        /// <summary>
        /// Every eEsuLocoType value in ascending numeric order. Both RailComLocomotiveTypeSource
        /// and the type setter walk this array, so a translated name and its enum value share one
        /// position.
        /// </summary>
        private eEsuLocoType[] locomotiveTypes;
        /// <summary>
        /// The four category arrays are filled once by InitArrays; SetRailComLocomotives only
        /// copies from them and never changes them.
        /// </summary>
        private eEsuLocoIcon[] railComLocomotivesDiesel;
        private eEsuLocoIcon[] railComLocomotivesElectrical;
        private eEsuLocoIcon[] railComLocomotivesSteam;
        private eEsuLocoIcon[] railComLocomotivesMisc;

        /// <summary>
        /// Icons currently offered for the RailCom type, replaced as a whole by
        /// SetRailComLocomotives. RailComLocomotiveSource and the icon setter both read it, so the
        /// names shown and the names accepted come from the same array.
        /// </summary>
        private eEsuLocoIcon[] railComLocomotives;
        /// <summary>
        /// Every eLocoIcon value in ascending numeric order, independent of any type choice.
        /// </summary>
        private eLocoIcon[] mfxLocomotives;
        /// <summary>
        /// Builds the type list from the enum, fills the four hand-picked RailCom icon categories,
        /// and builds the full mfx list. It then derives the current RailCom icon list, which needs
        /// the categories in place first.
        /// </summary>
        private void InitArrays()
        {
            List<eEsuLocoType> tmpListLocomotiveType = new List<eEsuLocoType>();

            // Enum.GetValues returns every defined member, and the cast to the enum array type
            // lets the loop yield typed values.
            foreach (var item in (eEsuLocoType[])Enum.GetValues(typeof(eEsuLocoType)))
            {
                tmpListLocomotiveType.Add(item);
            }
            // List.Sort on enum values compares their underlying numbers, so the selector order
            // follows numeric values, not names.
            tmpListLocomotiveType.Sort();
            locomotiveTypes = tmpListLocomotiveType.ToArray();


            // Icons offered for the DieselShunter type; their order here is the order shown in the
            // selector after the leading Unknown.
            railComLocomotivesDiesel = new eEsuLocoIcon[]
            {
                eEsuLocoIcon.E1ExtraPolated,
                eEsuLocoIcon.E4LVTMH08111158Electric,
                eEsuLocoIcon.E5SVT,
                eEsuLocoIcon.E6VT,
                eEsuLocoIcon.E7,
                eEsuLocoIcon.E8SVT,
                eEsuLocoIcon.E9Diesel08WWBR211,
                eEsuLocoIcon.E10EMU3326WWBR3326General,
                eEsuLocoIcon.E11EMU3326CWaffen3333,
                eEsuLocoIcon.E12EMU33263333x33333333,
                eEsuLocoIcon.E13EMU3050Armored,
                eEsuLocoIcon.E14EMUemu3050022Electric,
                eEsuLocoIcon.E15EMUemu330033263326018RailcarKing,
                eEsuLocoIcon.E16OriginalV200027003300320035003F,
                eEsuLocoIcon.E17OriginalV602,
                eEsuLocoIcon.E18EMU29Endless,
                eEsuLocoIcon.E19DieselCar106221145230271122022130,
                eEsuLocoIcon.E20EMUemu102122080227assMultiple,
                eEsuLocoIcon.E21Diesel05030401,
                eEsuLocoIcon.E22Diesel044044044044044,
                eEsuLocoIcon.E23DieselShunting0,
                eEsuLocoIcon.E24S2,
                eEsuLocoIcon.E25DieselShunting313317319331,
                eEsuLocoIcon.E26Diesel110,
                eEsuLocoIcon.E27DieselShuntingMV2,
                eEsuLocoIcon.E28Diesel261HaifaWDSX01,
                eEsuLocoIcon.E29Diesel05030401Silver,
                eEsuLocoIcon.E30Diesel110DB290601Ep620601,
                eEsuLocoIcon.E31JeepBW,
                eEsuLocoIcon.E32Diesel62EDC,
                eEsuLocoIcon.E40DieselMMa4,
                eEsuLocoIcon.E81DieselUKTypeC0604T406UID33541w1Layout,
                eEsuLocoIcon.E82DieselUKTypeC0604T406UID33361w2Layout,
                eEsuLocoIcon.E83DieselUKTypeC0604T406UID33541w3Layout,
                eEsuLocoIcon.E84DieselUKTypeC0604T406UID33361w4Layout,
                eEsuLocoIcon.E86Diesel0794,
                eEsuLocoIcon.E87EMURestaurant1,
                eEsuLocoIcon.E91DieselGreenTruck,
                eEsuLocoIcon.E92DieselGreenTruckBentSmokestack,
                eEsuLocoIcon.E93Diesel1403Western155Shorty,
                eEsuLocoIcon.E95DieselBD1400,
                eEsuLocoIcon.E96DieselRhodesian145Bison4718Fingie33,
                eEsuLocoIcon.E97DieselZemblocNSB864BIL,
                eEsuLocoIcon.E98Diesel,
                eEsuLocoIcon.E100DieselGE222200Blue6292,
                eEsuLocoIcon.E102DieselBengalLoco,
                eEsuLocoIcon.E103EMU09EP5,
                eEsuLocoIcon.E104EMU142D7130BEP5,
                eEsuLocoIcon.E107DieselPlasser214281308103,
                eEsuLocoIcon.E113MiningLocoOredug18,
                eEsuLocoIcon.E116DieselGearedSmall5393,
                eEsuLocoIcon.E118DieselTiger8020,
                eEsuLocoIcon.E119NCK2DieselChina,
                eEsuLocoIcon.E122DieselVictPrices49J,
                eEsuLocoIcon.E123DieselQR,
                eEsuLocoIcon.E124DieselValmet2400Blue14WWHFinland20FZCBC,
                eEsuLocoIcon.E129EMU141SSSuomi416,
                eEsuLocoIcon.E130EMU111DCHBVes11,
                eEsuLocoIcon.E131EMU141HB90Series3,
                eEsuLocoIcon.E132EMU141HB27Series4,
                eEsuLocoIcon.E133EMURestaurant2900series,
                eEsuLocoIcon.E134EMURestaurant3RDs0501Australia,
                eEsuLocoIcon.E135EMUBlueTrain0510020th,
                eEsuLocoIcon.E136DieselCO40035272217,
                eEsuLocoIcon.E137DieselGE133307AustraliaCO35000SD4036063064811h,
                eEsuLocoIcon.E138DieselGEAustraliaC36005D67DX501,
                eEsuLocoIcon.E139EMU254P2Australia154East,
                eEsuLocoIcon.E140Delta786154West,
                eEsuLocoIcon.E141EMU0102044RHKInter02,
                eEsuLocoIcon.E142EMUHongKong043004340462ClassLDD,
                eEsuLocoIcon.E143Diesel05Lambas,
                eEsuLocoIcon.E144EMU99HTB58,
                eEsuLocoIcon.E145DieselDankArg,
                eEsuLocoIcon.E146DieselBombardierChinaC1636318,
                eEsuLocoIcon.E147EMUChina03310332CHREUM,
                eEsuLocoIcon.E148DieselChina5900,
                eEsuLocoIcon.E149EMUTMRUKSparkStripeHelMontagu2oo32Sharpeoo33oo34Eoo,
                eEsuLocoIcon.E150PRK8817,
                eEsuLocoIcon.E151NCKexDeutscheReichTernKV5SDReusser,
                eEsuLocoIcon.E152EMURETB60XR3CR4,
                eEsuLocoIcon.E153DieselSrilanka,
                eEsuLocoIcon.E154DieselLouLin8G8Option1,
                eEsuLocoIcon.E155DieselSrilanka,
                eEsuLocoIcon.E156Dutch646HarburgBubikopfAmsterdamspeelgoedie2400,
                eEsuLocoIcon.E157DieselSoRrailX20,
                eEsuLocoIcon.E158GESouthAfrica7E2BladesBartonHoldenMelbaLeatherMedina6336BmR68,
                eEsuLocoIcon.E159DieselTransnetColl1Falcon10,
                eEsuLocoIcon.E160EMUDB4BicoElectric13568MYKing,
                eEsuLocoIcon.E161EMUDipaOV280201home,
                eEsuLocoIcon.E162Diesel112SGR,
                eEsuLocoIcon.E163DieselMoldova,
                eEsuLocoIcon.E164EMU712014001krkHome0201the,
                eEsuLocoIcon.E165EMUParedes9600jpgimgEMUE96200033level2,
                eEsuLocoIcon.E166DieselMetalliclNPHL2012,
                eEsuLocoIcon.E167Diesel0014L28,
                eEsuLocoIcon.E168TGS40dieselHibernicNIR121,
                eEsuLocoIcon.E169DieselLER200450Galicja470480,
                eEsuLocoIcon.E170Diesel160HaifaD65amLissabonE469Ep148,
                eEsuLocoIcon.E171EMU0107,
                eEsuLocoIcon.E172EMU232SinglePhaseElectric,
                eEsuLocoIcon.E173EMU072SinglePhaseElectric,
                eEsuLocoIcon.E174Diesel756,
                eEsuLocoIcon.E175DieselGenericDBEMPATerbyCapitalGE7,
                eEsuLocoIcon.E176EMU08Electric,
                eEsuLocoIcon.E177DieselMetacowInOrangeFGE,
                eEsuLocoIcon.E178DieselMetacowInOrangeFGEBlueMetalliclWithBlackBelly,
                eEsuLocoIcon.E179DieselHitachilMetalli,
                eEsuLocoIcon.E180EMUOLEGShellyantoniobilbao,
                eEsuLocoIcon.E181DieselNavcar160,
                eEsuLocoIcon.E182EMUTennstedtAnhaltischeShuttle12043213Electric,
                eEsuLocoIcon.E183Diesel22225Argentina,
                eEsuLocoIcon.E184DieselLiverpoolOchreKirkWAndreworksLeedsDiesel1239,
                eEsuLocoIcon.E185DieselTRAINSALPINE1ZZ43Or22Alpine31Or51AlpineLiverpooldiesel,
                eEsuLocoIcon.E186DieselTRAINDB1301,
                eEsuLocoIcon.E187DieselNo27,
                eEsuLocoIcon.E188Hercules17132932573873,
                eEsuLocoIcon.E189SpirelloDEsisar50,
                eEsuLocoIcon.E190Diesel01005001,
                eEsuLocoIcon.E191Diesel625500,
                eEsuLocoIcon.E192DieselEV1675,
                eEsuLocoIcon.E193EMUAABBRoundNoseSalzburger571,
                eEsuLocoIcon.E194DieselHitachilHKLr88,
                eEsuLocoIcon.E195DieselHitachilHKLr148,
                eEsuLocoIcon.E196Diesel1725,
                eEsuLocoIcon.E197Major625E108,
                eEsuLocoIcon.E198EMUblue042fromYellowStriped402,
                eEsuLocoIcon.E199Diesel121,
                eEsuLocoIcon.E200EMUTent04250420437,
                eEsuLocoIcon.E201EMUABB1017,
                eEsuLocoIcon.E202EMUJack042542603789F,
                eEsuLocoIcon.E203EMUBigJack424204283240F,
                eEsuLocoIcon.E204Diesel648,
                eEsuLocoIcon.E205EMURenault04254043107F,
                eEsuLocoIcon.E206DieselRussia,
                eEsuLocoIcon.E207DieselGM1500234,
                eEsuLocoIcon.E212RVEEMU2302303754x2family0620215060yurokaalleappleLinr,
                eEsuLocoIcon.E217DieselGreenBR08115,
                eEsuLocoIcon.E218MineMover,
                eEsuLocoIcon.E219MineMover2,
                eEsuLocoIcon.E220Diesel06115223,
                eEsuLocoIcon.E221EMU1600302008,
                eEsuLocoIcon.E222CKDPayloader10050cub,
                eEsuLocoIcon.E223CKDPayloaderUnpainted,
                eEsuLocoIcon.E224DieselEmeraldLoco2,
                eEsuLocoIcon.E225DieselChinaHXGreenNGprenews3,
                eEsuLocoIcon.E226DieselSGSate080,
                eEsuLocoIcon.E227Diesel1Japan,
                eEsuLocoIcon.E228Diesel1211ShunterRed,
                eEsuLocoIcon.E229Diesel8239ABBlue,
                eEsuLocoIcon.E230Diesel08127AGReddish,
                eEsuLocoIcon.E231DieselEMD06130AEYellow,
                eEsuLocoIcon.E232DieselEMD5NA7144AG,
                eEsuLocoIcon.E233DieselEMD8H7DR,
                eEsuLocoIcon.E234DieselGM143AlcoDAC6BR52,
                eEsuLocoIcon.E235GMC6131AHDB,
                eEsuLocoIcon.E236DieselGM122BBiploBR29,
                eEsuLocoIcon.E237DieselGE796FReichsbahn,
                eEsuLocoIcon.E26Diesel110,
                eEsuLocoIcon.E27DieselShuntingMV2,
                eEsuLocoIcon.E28Diesel261HaifaWDSX01,
                eEsuLocoIcon.E29Diesel05030401Silver,
                eEsuLocoIcon.E30Diesel110DB290601Ep620601,
                eEsuLocoIcon.E31JeepBW,
                eEsuLocoIcon.E272SMA01,
                eEsuLocoIcon.E276DE24543,
                eEsuLocoIcon.E277Outwork556820180201T860,
                eEsuLocoIcon.E279Nupf4ASandviken74,
                eEsuLocoIcon.E283DieselHungaryClass56901992,
                eEsuLocoIcon.E284DieselAustraliaC43051010,
                eEsuLocoIcon.E285DieselSM420202111108,
                eEsuLocoIcon.E286Diesel183ElectricAustralia,
                eEsuLocoIcon.E287DieselAustraliaC42m1001017,
                eEsuLocoIcon.E288EMU,
                eEsuLocoIcon.E291DieselAustralianC4210D0517,
                eEsuLocoIcon.E292DieselROU9020905091009,
                eEsuLocoIcon.E294DieselQLDCPS2000,
                eEsuLocoIcon.E299RG1361RhodesianR15LBob,
                eEsuLocoIcon.E301DieselNZS2500010000,
                eEsuLocoIcon.E305BR9a2120203,
                eEsuLocoIcon.E306GE7E7ITalGreen202105084046,
                eEsuLocoIcon.E308EMURCANSW6900,
                
            };
            // Icons offered for the Electric type, in display order.
            railComLocomotivesElectrical = new eEsuLocoIcon[]
            {
                eEsuLocoIcon.E2SLT,
                eEsuLocoIcon.E33E103E10103E110EMUE41E4213,
                eEsuLocoIcon.E34Electric112120,
                eEsuLocoIcon.E35E17101440,
                eEsuLocoIcon.E36E119TaiwanEshintaiwanReflector,
                eEsuLocoIcon.E37E120BayrischeEshinelectric122234,
                eEsuLocoIcon.E38E152,
                eEsuLocoIcon.E39E142Eshin1421425ClassClass159smoking,
                eEsuLocoIcon.E41E03Eshinelectric1011010301000000622510,
                eEsuLocoIcon.E42E05Eshin5062505Electric,
                eEsuLocoIcon.E43E41Eshin141Electric,
                eEsuLocoIcon.E44E44Eshin085114Electric,
                eEsuLocoIcon.E45E746E746E2858712875,
                eEsuLocoIcon.E46CKDBR151Corporate99Yale99limited,
                eEsuLocoIcon.E47CKDGE44B24,
                eEsuLocoIcon.E48SantaBARE5101101112ER,
                eEsuLocoIcon.E49CKD5180
,                eEsuLocoIcon.E50Electric11421142,
                eEsuLocoIcon.E51CKDAC44OmoroPoeera,
                eEsuLocoIcon.E52CKDGE61B14NS2b,
                eEsuLocoIcon.E53Electric103310331178,
                eEsuLocoIcon.E85SBBShuttleCl42c4216211320,
                eEsuLocoIcon.E88SwedishRun313SteamParallel05,
                eEsuLocoIcon.E89GenericAmtrackElectric,
                eEsuLocoIcon.E90EComet,
                eEsuLocoIcon.E99ElectricSteamParallel06subSwitch,
                eEsuLocoIcon.E101GE57,
                eEsuLocoIcon.E106BNSFpassengerElectricCamaro100600101RailcarErieMulti,
                eEsuLocoIcon.E108FlyingBNU44,
                eEsuLocoIcon.E109E626,
                eEsuLocoIcon.E110SwedishelectricVastrafiktegredfiatestockThomast,
                eEsuLocoIcon.E111RuhrtalbahnRTE71214,
                eEsuLocoIcon.E112Electric10910991,
                eEsuLocoIcon.E114GE448533,
                eEsuLocoIcon.E115Electric10000004,
                eEsuLocoIcon.E117GEyellowDotElectric,
                eEsuLocoIcon.E120Electric,
                eEsuLocoIcon.E121Electric1601441,
                eEsuLocoIcon.E125SteamParallelelectric0223,
                eEsuLocoIcon.E126TaiwanBasicElectricTaipeibank1100,
                eEsuLocoIcon.E127TaiwanBasicElectric1132,
                eEsuLocoIcon.E128TaiwanBasicElectric1138,
                eEsuLocoIcon.E208Electric0392,
                eEsuLocoIcon.E209Electric3010576,
                eEsuLocoIcon.E210Electric75044T7504,
                eEsuLocoIcon.E211ElectricE7CE7EElectricE7,
                eEsuLocoIcon.E213Electric0509,
                eEsuLocoIcon.E214Electric04900769,
                eEsuLocoIcon.E215ElectricLr55Lr77,
                eEsuLocoIcon.E216ElectricE333E4Lr114low,
                eEsuLocoIcon.E275Steam1full22,
                eEsuLocoIcon.E295Electric50960,
                eEsuLocoIcon.E296Electric02110017,
                eEsuLocoIcon.E297Electric0915051616,
                eEsuLocoIcon.E298Electric10006,
                eEsuLocoIcon.E300GG20stuff,
                eEsuLocoIcon.E302Electric13682703,
                eEsuLocoIcon.E303Electric1301027072951037FraktionUNI40DETaxi7KuAl,
                eEsuLocoIcon.E304Electric030003,
                eEsuLocoIcon.E309Electric705,
                eEsuLocoIcon.E310Electric140090412101415,
                
            };
            // Icons offered for the Steam type, in display order.
            railComLocomotivesSteam = new eEsuLocoIcon[]
            {
                eEsuLocoIcon.Unknown,
                eEsuLocoIcon.E62Steam5050,
                eEsuLocoIcon.E63Steam303154349,
                eEsuLocoIcon.E64Steam8030383032303540403290320323603360348037003790480046804670,
                eEsuLocoIcon.E65Steam95018505420060195410564602,
                eEsuLocoIcon.E66Steam3102100,
                eEsuLocoIcon.E67Lyn416556386387396Steam383029,
                eEsuLocoIcon.E68SteamGSSSBE4444EPA1002FSS135126,
                eEsuLocoIcon.E69SteamSorbThoroughbred90007930Steam,
                eEsuLocoIcon.E70SteamWheelstaff1432S1432213,
                eEsuLocoIcon.E71SteamJubilee27C2B22630,
                eEsuLocoIcon.E72SteamHorwich5150,
                eEsuLocoIcon.E73Steam460346084897909312
,                eEsuLocoIcon.E74SteamAL1426400122,
                eEsuLocoIcon.E75Steam4F50522103,
                eEsuLocoIcon.E76SteamBoxPokz9021,
                eEsuLocoIcon.E77SteamCoal6788,
                eEsuLocoIcon.E78Steam611203058,
                eEsuLocoIcon.E79SteamBBC164508,
                eEsuLocoIcon.E80Steam239741SLCCallen,
                eEsuLocoIcon.E94SteamAusNSW58262934json333,
                eEsuLocoIcon.E105NYC850151262828,
                eEsuLocoIcon.E240Steam1070,
                eEsuLocoIcon.E241Steam051903,
                eEsuLocoIcon.E242Steam30714811b,
                eEsuLocoIcon.E243Steam0585,
                eEsuLocoIcon.E244Steam10935928507408540713,
                eEsuLocoIcon.E245Steam2793,
                eEsuLocoIcon.E246Steam44474,
                eEsuLocoIcon.E247Steam1151131371131372255590,
                eEsuLocoIcon.E248Steam850273,
                eEsuLocoIcon.E249Steam354923,
                eEsuLocoIcon.E250SteamNSWGOVR707321,
                eEsuLocoIcon.E251SteamPacific3737,
                eEsuLocoIcon.E252SteamHausmann,
                eEsuLocoIcon.E253Steam2191448,
                eEsuLocoIcon.E254Steam15597D7592A,
                eEsuLocoIcon.E255SteamENG734Us01,
                eEsuLocoIcon.E16OriginalV200027003300320035003F,
                eEsuLocoIcon.E17OriginalV602,
                eEsuLocoIcon.E18EMU29Endless,
                eEsuLocoIcon.E19DieselCar106221145230271122022130,
                eEsuLocoIcon.E20EMUemu102122080227assMultiple,
                eEsuLocoIcon.E21Diesel05030401,
                eEsuLocoIcon.E22Diesel044044044044044,
                eEsuLocoIcon.E23DieselShunting0,
                eEsuLocoIcon.E24S2,
                eEsuLocoIcon.E273Steam,
                eEsuLocoIcon.E274Steam2110EmilCGDimpact,
                eEsuLocoIcon.E278Steam131,
                eEsuLocoIcon.E280S131,
                eEsuLocoIcon.E281Steam131,
                eEsuLocoIcon.E282Steam,
                eEsuLocoIcon.E289Steam,
                eEsuLocoIcon.E290Steam,
                eEsuLocoIcon.E293Steam,
                
            };

            // Icons offered for the SpecialLoco type, in display order.
            railComLocomotivesMisc = new eEsuLocoIcon[]
            {
                eEsuLocoIcon.E3Cartearth,
                eEsuLocoIcon.E54SharedMisc,
                eEsuLocoIcon.E55PashazeM280065,
                eEsuLocoIcon.E56Misc550,
                eEsuLocoIcon.E57Misc311,
                eEsuLocoIcon.E58Misc224,
                eEsuLocoIcon.E59KnightCity233,
                eEsuLocoIcon.E60MiscDanishIntercityDSB1961,
                eEsuLocoIcon.E61MiscDanishRSSD194452781,
                eEsuLocoIcon.E238MiscBSB152,
                eEsuLocoIcon.E239MiscBSB166,
                eEsuLocoIcon.E25DieselShunting313317319331,
                
            };
            // Unlike the RailCom categories, the mfx list takes every eLocoIcon value rather than
            // a hand-picked set, sorted the same way as locomotiveTypes.
            List<eLocoIcon> tmpListMfxLoco = new List<eLocoIcon>();
            foreach (var item in (eLocoIcon[])Enum.GetValues(typeof(eLocoIcon)))
            {
                tmpListMfxLoco.Add(item);
            }
            tmpListMfxLoco.Sort();
            mfxLocomotives = tmpListMfxLoco.ToArray();
            // Runs last because it copies from the category arrays above; called earlier, AddRange
            // would receive a null array and throw whenever the object has RailCom.
            SetRailComLocomotives();
        }



        /// <summary>
        /// Rebuilds railComLocomotives from the object's current RailCom type and then notifies the
        /// bound source and selection. Unknown always comes first, so an object without IRailcom
        /// still gets a one-entry list.
        /// </summary>
        private void SetRailComLocomotives()
        {
            List<eEsuLocoIcon> tmpList = new List<eEsuLocoIcon>();

            tmpList.Add(eEsuLocoIcon.Unknown);

            if (CurrentObject is IRailcom railcom)
            {
                // For example, a Steam type gives Unknown followed by the steam array, and
                // SpecialLoco gives Unknown followed by the misc array.
                switch (railcom.RailComLocomotiveType)
                {
                    case eEsuLocoType.DieselShunter:
                        tmpList.AddRange(railComLocomotivesDiesel);
                        break;

                    case eEsuLocoType.Electric:
                        tmpList.AddRange(railComLocomotivesElectrical);
                        break;

                    case eEsuLocoType.Steam:
                        tmpList.AddRange(railComLocomotivesSteam);
                        break;

                    case eEsuLocoType.SpecialLoco:
                        tmpList.AddRange(railComLocomotivesMisc);
                        break;

                    // Any type without its own case offers all four categories concatenated, in
                    // the order diesel, electrical, steam, misc.
                    default:
                        tmpList.AddRange(railComLocomotivesDiesel);
                        tmpList.AddRange(railComLocomotivesElectrical);
                        tmpList.AddRange(railComLocomotivesSteam);
                        tmpList.AddRange(railComLocomotivesMisc);
                        break;
                }
            }

            // IsLoaded is cleared while the source changes. If a bound selector writes back a
            // selection when its item list is replaced, the icon setter sees IsLoaded as false and
            // drops it, so the object's stored icon is not overwritten.
            bool isLoaded = IsLoaded;
            IsLoaded = false;
            railComLocomotives = tmpList.ToArray();
            OnPropertyChanged(nameof(RailComLocomotiveSource));
            // The previous value is restored rather than forced to true, so a call made during
            // construction leaves the base class state as it was.
            IsLoaded = isLoaded;
            // Raised after IsLoaded is restored, so the selection is read again from the object's
            // stored icon and matched against the new list.
            OnPropertyChanged(nameof(RailComLocomotiveItem));
        }

        /// <summary>
        /// True whenever the object implements IRailcom, with no further flag, unlike HasMfx.
        /// </summary>
        public bool HasRailCom => CurrentObject is IRailcom;
        /// <summary>
        /// Translated display names of all types in locomotiveTypes order, rebuilt on every get. If
        /// two types share a translation, the setter maps that text to the earlier one.
        /// </summary>
        public string[] RailComLocomotiveTypeSource
        {
            get
            {
                List<string> tmpList = new List<string>();
                foreach (var item in locomotiveTypes)
                {
                    // The key is the enum type name, a dot, and the member name, for example
                    // eEsuLocoType.Steam; the getter and the setter must build it the same way or
                    // selections will not map back.
                    tmpList.Add(Translation.GetTranslation("eEsuLocoType." + item.ToString()));
                }

                return tmpList.ToArray();
            }
        }

        public string RailComLocomotiveTypeItem
        {
            get
            {
                // Returns the translated name, not the enum value, so the selector can match it
                // against RailComLocomotiveTypeSource.
                if (CurrentObject is IRailcom railcom)
                {
                    var value = railcom.RailComLocomotiveType;
                    return Translation.GetTranslation("eEsuLocoType." + value.ToString());
                }
                return string.Empty;
            }
            set
            {
                // The incoming text is mapped back by translating each type in turn and comparing
                // exactly with string Equals; a null value matches nothing and falls through to
                // the notification.
                if (IsLoaded && CurrentObject is IRailcom railcom)
                {
                    foreach (var item in locomotiveTypes)
                    {
                        if (Translation.GetTranslation("eEsuLocoType." + item.ToString()).Equals(value))
                        {
                            // Writing the type and then rebuilding the icon list keeps the offered
                            // icons in step with it. The return skips the notification for this
                            // property below, since the object now holds the chosen type.
                            railcom.RailComLocomotiveType = item;
                            SetRailComLocomotives();
                            return;
                        }
                    }
                }

                // Reached when not loaded, when the object lacks IRailcom, or when no name
                // matched. The notification makes bindings read the getter again, so the display
                // returns to the stored type.
                OnPropertyChanged(nameof(RailComLocomotiveTypeItem));
            }
        }
        /// <summary>
        /// Builds a new ConfigurationVariableViewModel on each get, wrapping the object's CV for
        /// the type, or null when the object lacks IRailcom.
        /// </summary>
        public ConfigurationVariableViewModel RailComLocomotiveTypeCv
        {
            get 
            { 
                if (!(CurrentObject is IRailcom railCom))
                    return new ConfigurationVariableViewModel(null);
                return new ConfigurationVariableViewModel(railCom.RailComLocomotiveTypeCv);
            }
        }

        /// <summary>
        /// Raw enum member names, not translations, so the icon getter and setter can compare with
        /// ToString directly.
        /// </summary>
        public string[] RailComLocomotiveSource
        {
            get
            {
                List<string> tmpList = new List<string>();

                foreach (var item in railComLocomotives)
                {
                    tmpList.Add(item.ToString());
                }

                return tmpList.ToArray();
            }
        }


        public string RailComLocomotiveItem
        {
            get
            {
                if (CurrentObject is IRailcom railcom)
                {
                    // If the stored icon is not in the current list, for example after the type
                    // changed to another category, the returned name has no matching entry in
                    // RailComLocomotiveSource.
                    var value = railcom.RailComLocomotiveIcon;
                    return value.ToString();
                }
                return string.Empty;
            }
            set
            {
                // Only names in the current railComLocomotives are accepted, so an icon outside
                // the chosen type's category cannot be set here; the first entry whose name
                // matches wins.
                if (IsLoaded && CurrentObject is IRailcom railcom)
                {
                    if (CurrentObject is IRailcom railCom)
                    {
                        for (int i = 0; i < railComLocomotives.Length; i++)
                        {
                            if (railComLocomotives[i].ToString().Equals(value))
                            {
                                railCom.RailComLocomotiveIcon = railComLocomotives[i];
                                return;
                            }
                        }
                    }

                    // Raised only when loaded and no name matched. When IsLoaded is false the
                    // write is dropped without notification, which SetRailComLocomotives relies on
                    // while it swaps the list.
                    OnPropertyChanged(nameof(RailComLocomotiveItem));
                }
            }
        }
        /// <summary>
        /// Same pattern as RailComLocomotiveTypeCv, wrapping the icon CV instead, or null without
        /// IRailcom.
        /// </summary>
        public ConfigurationVariableViewModel RailComLocomotiveCv
        {
            get
            {
                if (!(CurrentObject is IRailcom railCom))
                    return new ConfigurationVariableViewModel(null);
                return new ConfigurationVariableViewModel(railCom.RailComLocomotiveIconCv);
            }
        }
        /// <summary>
        /// Requires both the IMfx interface and the object's own HasMfx flag; an object without
        /// IMfx reports false.
        /// </summary>
        public bool HasMfx => (CurrentObject is IMfx mfx) ? mfx.HasMfx : false;
        /// <summary>
        /// Every mfx icon name in numeric order, rebuilt on each get, with no filtering by any
        /// type.
        /// </summary>
        public string[] MfxLocomotiveSource
        {
            get
            {
                List<string> tmpList = new List<string>();
                foreach (var item in mfxLocomotives)
                {
                    tmpList.Add(item.ToString());
                }

                return tmpList.ToArray();
            }
        }

        public string MfxLocomotiveItem
        {
            get
            {
                if (CurrentObject is IMfx mfx)
                {
                    var value = mfx.MfxLocomotiveIcon;
                    return value.ToString();
                }
                return string.Empty;
            }
            set
            {
                // Same lookup as the RailCom icon setter but over the full mfx list: an exact name
                // comparison where the first match wins.
                if (IsLoaded && CurrentObject is IMfx mfx)
                {
                    for (int i = 0; i < mfxLocomotives.Length; i++)
                    {
                        if (mfxLocomotives[i].ToString().Equals(value))
                        {
                            mfx.MfxLocomotiveIcon = mfxLocomotives[i];
                            return;
                        }
                    }
                }

                // Reached when not loaded, when the object lacks IMfx, or when the name is
                // unknown, so the selector reverts to the stored icon.
                OnPropertyChanged(nameof(MfxLocomotiveItem));
            }
        }
        /// <summary>
        /// A new view model on each get, wrapping the mfx icon CV, or null when the object lacks
        /// IMfx.
        /// </summary>
        public ConfigurationVariableViewModel MfxLocomotiveCv
        {
            get
            {
                if (!(CurrentObject is IMfx mfx))
                    return new ConfigurationVariableViewModel(null);
                return new ConfigurationVariableViewModel(mfx.MfxLocomotiveIconCv);
            }
        }
    }
}
