/*
 * Applies this assembly's Harmony patches at startup, then checks each pawn the generator returns.
 * A human pawn with the ratkin xenotype is destroyed and replaced by one generated from the same
 * request, with a weighted ratkin kind and that xenotype forced.
 */
using HarmonyLib;
using RimWorld;
using System;
using System.Collections.Generic;
using System.Reflection;
using Verse;

namespace RatkinRaceFix
{
    [StaticConstructorOnStartup]
    public static class RatkinFixInit
    {
        static RatkinFixInit()
        {
            Harmony harmony = new Harmony("com.myname.ratkinracefix");
            harmony.PatchAll(Assembly.GetExecutingAssembly());
        }
    }

    [HarmonyPatch(typeof(PawnGenerator), "GeneratePawn", new System.Type[] { typeof(PawnGenerationRequest) })]
    public static class Patch_GeneratePawn_RatkinRaceFix
    {
        // Kept per thread, so generation on other threads is not skipped.
        [ThreadStatic]
        private static bool isRegenerating;

        public static void Postfix(ref Pawn __result, PawnGenerationRequest request)
        {
            if (!isRegenerating && __result != null && __result.genes != null)
            {
                if (__result.def == ThingDefOf.Human && __result.genes.Xenotype.defName == "RK_XenoType_Ratkin")
                {
                    __result.Destroy(DestroyMode.Vanish);

                    // Set before the nested GeneratePawn call, which reruns this postfix; without
                    // it the new pawn would be checked again and could recurse.
                    isRegenerating = true;
                    try
                    {
                        PawnGenerationRequest newRequest = request;

                        Dictionary<string, float> weightedKinds = new Dictionary<string, float>
                        {
                            { "RatkinColonist", 85f },
                            { "RatkinPriest", 10f },
                            { "RatkinVegabond", 5f }
                        };
                        
                        // Weights sum to 100: colonist 85 in 100, priest 10, RatkinVegabond 5.
                        string chosenKind = weightedKinds.RandomElementByWeight(kvp => kvp.Value).Key;
                        
                        newRequest.KindDef = DefDatabase<PawnKindDef>.GetNamed(chosenKind);
                        newRequest.ForcedXenotype = DefDatabase<XenotypeDef>.GetNamed("RK_XenoType_Ratkin");
                        
                        __result = PawnGenerator.GeneratePawn(newRequest);
                    }
                    finally
                    {
                        // Reset in finally so a failed lookup or generation does not leave this
                        // thread unpatched.
                        isRegenerating = false;
                    }
                }
            }
        }
    }
}
