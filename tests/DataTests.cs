/*
 * Reads the game's CSV tables through CSVReader and checks their shape and the links between them.
 * Table turns a table name into rows via SceneKit.Table, and each fact reads fresh rows this way.
 * The first fact checks the parser's typing rules on an inline asset. The rest check row counts,
 * that each card block covers every attribute and concept, that stages and monsters refer to each
 * other correctly, and that every card skill appears as a case label in StateCharacter.cs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The tables that every job reads, through CSVReader as Singleton.Awake reads them.
public class DataTests
{
    static List<Dictionary<string, object>> Table(string name)
    {
        return CSVReader.Read(SceneKit.Table(name));
    }

    [Fact]
    public void CsvFieldsAreTypedAsTheScriptsCastThem()
    {
        // Header a to e, then a row of quoted 7, -3, 1.5, a quoted field holding a comma and
        // doubled quotes, and an empty last field; then a blank line, then a second row.
        List<Dictionary<string, object>> rows = CSVReader.Read(new TextAsset("a,b,c,d,e\n\"7\",-3,1.5,\"x, \"\"y\"\"\",\n\nword,0,,2,z\n"));

        // The blank line between the two data rows yields no row, so only two rows come back.
        Assert.Equal(2, rows.Count);
        // A quoted number stays a string, while the unquoted -3 and 1.5 come back as an int and a
        // float.
        Assert.Equal("7", rows[0]["a"]);
        Assert.Equal(-3, rows[0]["b"]);
        Assert.Equal(1.5f, rows[0]["c"]);
        // Inside quotes the comma does not split the field, and each doubled quote becomes one
        // quote.
        Assert.Equal("x, \"y\"", rows[0]["d"]);
        Assert.Equal("", rows[0]["e"]);
        Assert.Equal("word", rows[1]["a"]);
        Assert.Equal("", rows[1]["c"]);
    }

    [Fact]
    public void TablesHoldTheRowsTheScriptsIndex()
    {
        // These are exact counts, so adding or removing a row in any of these tables fails the
        // fact.
        Dictionary<string, int> counts = new Dictionary<string, int>
        {
            { "cards", 153 }, { "relics", 49 }, { "buffs", 27 }, { "stages", 39 },
            { "monsters", 49 }, { "memories", 35 }, { "scripts", 124 }, { "sinario", 62 },
        };
        foreach (KeyValuePair<string, int> table in counts)
        {
            Assert.Equal(table.Value, Table(table.Key).Count);
        }
    }

    [Fact]
    public void CraftingFindsACardForEveryColourAndConceptInEveryBlock()
    {
        List<Dictionary<string, object>> cards = Table("cards");
        // Card ids form three blocks of 51: 0 to 50, 51 to 101 and 102 to 152, which makes up the
        // 153 cards counted above.
        for (int block = 0; block < 3; block++)
        {
            // Only attributes 0, 3 and 6 and concepts 0 to 3 are checked, so each block needs at
            // least one card for each of the 3 × 4 = 12 pairs.
            foreach (int attribute in new[] { 0, 3, 6 })
            {
                for (int concept = 0; concept < 4; concept++)
                {
                    // Rows are indexed by list position, so a card's id is its row number in the
                    // table.
                    Assert.Contains(Enumerable.Range(block * 51, 51), id =>
                        (int)cards[id]["attribute"] == attribute && (int)cards[id]["concept"] == concept);
                }
            }
        }
    }

    [Fact]
    public void EveryStageHasAMonsterAndEveryMonsterAPattern()
    {
        List<Dictionary<string, object>> stages = Table("stages");
        // Row 0 of stages is skipped; only rows from 1 upward must name a monster.
        for (int stage = 1; stage < stages.Count; stage++)
        {
            // -1 marks an empty slot, so at least one of the listed columns must hold a real
            // monster index.
            Assert.Contains(BattleTests.Columns,
                column => (int)stages[stage][column] != -1);
        }
        foreach (Dictionary<string, object> monster in Table("monsters"))
        {
            // Each monster needs at least one of its four pattern or fixpattern columns to be
            // something other than -1.
            Assert.Contains(Enumerable.Range(1, 4), n => (int)monster["pattern_" + n] != -1 || (int)monster["fixpattern_" + n] != -1);
        }
    }

    // A stage's normal columns name normals (or its boss), its elite columns elites; the challenge
    // takes the stats of one monster from row 39, of a pair from 36, of three from 40, of a boss
    // from 42.
    [Fact]
    public void StagesNameMonstersOfTheirKindAndTheChallengeRowsFitTheirFormations()
    {
        List<Dictionary<string, object>> stages = Table("stages");
        List<Dictionary<string, object>> monsters = Table("monsters");
        for (int stage = 1; stage < stages.Count; stage++)
        {
            for (int n = 1; n <= 3; n++)
            {
                // Each stage has three normal and three elite slots, and an empty slot of -1 is
                // left unchecked.
                int normal = (int)stages[stage]["normal_" + n], elite = (int)stages[stage]["elite_" + n];
                Assert.True(normal == -1 || (string)monsters[normal]["type"] != "elite");
                Assert.True(elite == -1 || (string)monsters[elite]["type"] == "elite");
            }
        }
        // Row 39 must have counter 1, row 36 counter 2 and row 40 counter 3 as normals, and row 42
        // must be a boss.
        Assert.Equal(1, monsters[39]["counter"]);
        Assert.Equal((2, "normal"), ((int)monsters[36]["counter"], (string)monsters[36]["type"]));
        Assert.Equal((3, "normal"), ((int)monsters[40]["counter"], (string)monsters[40]["type"]));
        Assert.Equal("boss", monsters[42]["type"]);
    }

    [Fact]
    public void EveryCardSkillIsOneThatTheCharacterPlays()
    {
        // StateCharacter.cs is read as plain text from the folder above DataFolder, so the check
        // only matches the text of case labels.
        string source = System.IO.File.ReadAllText(System.IO.Path.Combine(SceneKit.DataFolder, "..", "StateCharacter.cs"));
        foreach (Dictionary<string, object> card in Table("cards"))
        {
            Assert.Contains("case \"" + card["type1"] + "\"", source);
            // An empty type2 means the card has no second skill, so nothing is looked for in that
            // case.
            Assert.True((string)card["type2"] == "" || source.Contains("case \"" + card["type2"] + "\""));
        }
    }
}
