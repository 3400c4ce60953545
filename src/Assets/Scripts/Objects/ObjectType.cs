// Object categories of ObjectInfo.json; one shop tab and one edit tab per value, in this order
// (the edit tabs cast their tab index to ObjectType).
public enum ObjectType
{
    ANIMAL = 0, // liked by animals: objects 0..24 (animal i likes object i), gem objects 72..75 (liked by every animal)
    FISH = 1,   // river objects liked by fish: 25..34 (fish i likes 25+i), gem objects 76..79 (liked by every fish)
    NEST = 2,   // nest for hatching eggs: 35
    DECO = 3,   // decorations: 36..71 (36..39 rotatable fences), gem objects 80 (more animals) and 81 (faster create gauge)
}
