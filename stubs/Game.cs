// A plain stand-in for the game: what the mod calls, and a start.
using RimWorld;
using System.Reflection;
using System.Runtime.CompilerServices;
using Verse;

namespace Verse
{
    public class StaticConstructorOnStartupAttribute : Attribute
    {
    }

    public enum DestroyMode
    {
        Vanish
    }

    public class Def
    {
        public string defName;
    }

    public class ThingDef : Def
    {
    }

    public class PawnKindDef : Def
    {
        public ThingDef race;
    }

    public class XenotypeDef : Def
    {
    }

    public static class DefDatabase<T> where T : Def
    {
        public static List<T> Defs = new();

        /// <summary>
        /// A defName with no matching def throws here, because First finds no match. RimWorld's
        /// GetNamed logs an error and returns null instead.
        /// </summary>
        public static T GetNamed(string defName) => Defs.First(def => def.defName == defName);
    }

    public class Pawn_GeneTracker
    {
        public XenotypeDef Xenotype;
    }

    public class Pawn
    {
        public ThingDef def;
        public PawnKindDef kindDef;
        public Pawn_GeneTracker genes;

        /// <summary>
        /// Destroy does nothing in this stub. In RimWorld it removes the pawn from the game.
        /// </summary>
        public void Destroy(DestroyMode mode)
        {
        }
    }

    public struct PawnGenerationRequest
    {
        public PawnKindDef KindDef;
        public XenotypeDef ForcedXenotype;
    }

    public static class PawnGenerator
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Pawn GeneratePawn(PawnGenerationRequest request) => new()
        {
            def = request.KindDef.race,
            kindDef = request.KindDef,
            genes = request.ForcedXenotype == null ? null : new() { Xenotype = request.ForcedXenotype }
        };
    }

    public static class GenCollection
    {
        public static T RandomElementByWeight<T>(this IEnumerable<T> source, Func<T, float> weightSelector)
        {
            float roll = Random.Shared.NextSingle() * source.Sum(weightSelector);
            return source.First(element => (roll -= weightSelector(element)) < 0f);
        }
    }
}

namespace RimWorld
{
    public static class ThingDefOf
    {
        public static ThingDef Human;
    }
}

public static class Game
{
    public static void Main(string[] args)
    {
        ThingDef ratkin = new() { defName = "Ratkin" };
        ThingDefOf.Human = new() { defName = "Human" };
        DefDatabase<PawnKindDef>.Defs.AddRange(new[] { "Colonist", "RatkinColonist", "RatkinPriest", "RatkinVegabond" }
            .Select(kind => new PawnKindDef { defName = kind, race = kind == "Colonist" ? ThingDefOf.Human : ratkin }));
        DefDatabase<XenotypeDef>.Defs.AddRange([new() { defName = "Baseliner" }, new() { defName = "RK_XenoType_Ratkin" }]);
        foreach (string arg in args)
        {
            if (arg.EndsWith(".dll"))
            {
                Assembly.LoadFrom(arg).GetTypes().Where(type => type.IsDefined(typeof(StaticConstructorOnStartupAttribute))).ToList()
                    .ForEach(type => RuntimeHelpers.RunClassConstructor(type.TypeHandle));
            }
            else
            {
                Console.WriteLine(Generate(arg));
            }
        }
    }

    // kind[:xenotype] to "kind race xenotype".
    public static string Generate(string request)
    {
        string[] names = request.Split(':');
        Pawn pawn = PawnGenerator.GeneratePawn(new()
        {
            KindDef = DefDatabase<PawnKindDef>.GetNamed(names[0]),
            ForcedXenotype = names.Length > 1 ? DefDatabase<XenotypeDef>.GetNamed(names[1]) : null
        });
        return $"{pawn.kindDef.defName} {pawn.def.defName} {pawn.genes?.Xenotype.defName}";
    }
}
