using UnityEngine;
using Xunit;

public class MatchingMachineTests
{
    static MatchingScheme Scheme()
    {
        var go = new GameObject("MatchingScheme");
        go.SetActive(false);
        var scheme = go.AddComponent<MatchingScheme>();
        scheme.combinations = new[]
        {
            new AnimalCombination { resultType = AnimalTypes.zebra, type1 = AnimalTypes.horse, type2 = AnimalTypes.panda },
            new AnimalCombination { resultType = AnimalTypes.unicorn, type1 = AnimalTypes.horse, type2 = AnimalTypes.deer },
        };
        go.SetActive(true);
        return scheme;
    }

    [Fact]
    public void A_pair_matches_in_either_order_and_a_wrong_pair_gives_none()
    {
        Play.Launch();
        var scheme = Scheme();
        Assert.Equal(AnimalTypes.zebra, scheme.TryMatch(AnimalTypes.panda, AnimalTypes.horse));
        Assert.Equal(AnimalTypes.unicorn, scheme.TryMatch(AnimalTypes.horse, AnimalTypes.deer));
        Assert.Equal(AnimalTypes.None, scheme.TryMatch(AnimalTypes.panda, AnimalTypes.deer));
        Assert.Equal(new[] { "horse", "deer" }, scheme.ExtractAnimalsFromResult("unicorn"));
    }
}
