/*
 * Tests game rules by calling game classes directly instead of scripting input. The level test
 * needs only EngineHost.Reset and a bare PlayerVals. The others open a TestGame just to reach the
 * engine's terrain generators, whose RowsProducer the sequences use to build rows. Types flattens
 * a row into its cells' content types, so assertions compare whole rows.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using T = CellContentType;

/// <summary>Rules the jobs rest on: the level table, terrain sequences and checkpoints.</summary>
public class RuleTests {
	/// <summary>
	/// 1999 digs must give level 6 at 0.998 progress, and 3500 digs level 8 at 0.5. Progress is
	/// compared to three decimals.
	/// </summary>
	[Theory]
	[InlineData(1999, 6, 0.998f)]
	[InlineData(3500, 8, 0.5f)]
	public void LevelFromDigsPastTheTableSpansThousandDigs(int digs, int level, float progress) {
		// Engine state is reset first, then a lone PlayerVals loads prefs before the digs are
		// added.
		EngineHost.Reset();
		PlayerVals pv = new GameObject("vals").AddComponent<PlayerVals>();
		pv.loadPrefs();
		pv.increaseTotalDigs(digs);
		int lev;
		Assert.Equal(progress, pv.getCurrentProgress(out lev), 3);
		Assert.Equal(level, lev);
	}

	static T[] Types(TerrainRow r) {
		return Enumerable.Range(0, r.getCellsNumber()).Select(i => r.getCell(i).getContent().contentType).ToArray();
	}

	[Fact]
	public void SequenceYieldsToGenerateRowsThenStartsOver() {
		using (TestGame g = new TestGame()) {
			RowsProducer p = GameEngine.instance.getCurrentEnvironment().menuWorld.terrainGenerator.rowProducer;
			SequentialRowSequence s = new GameObject("seq").AddComponent<SequentialRowSequence>();
			s.types = new[] { T.GROUND, T.GOLD, T.ENERGY };
			// Three types are cycled over four rows in all.
			s.toGenerate = 4;
			s.init();
			List<TerrainRow> rows = s.getNextRows(p, 3, true, Vector3.zero, new List<TerrainRow>(), 0);
			Assert.Equal(3, rows.Count);
			Assert.False(s.hasFinished());
			// Five rows are asked for but only one is left, so the sequence finishes at four.
			rows.AddRange(s.getNextRows(p, 5, false, Vector3.zero, rows, 3));
			Assert.Equal(4, rows.Count);
			Assert.True(s.hasFinished());
			// Row k is filled with types[k % 3]: GROUND, GOLD, ENERGY, then GROUND again.
			for (int k = 0; k < 4; k++) Assert.All(Types(rows[k]), t => Assert.Equal(s.types[k % 3], t));
			// Once finished, the next call starts the cycle over from GROUND.
			List<TerrainRow> again = s.getNextRows(p, 2, true, Vector3.zero, rows, 4);
			Assert.Equal(2, again.Count);
			Assert.Equal(T.GROUND, Types(again[0])[0]);
		}
	}

	[Fact]
	public void SkippedRowsSpanSequencesAndGenerationGoesOn() {
		using (TestGame g = new TestGame()) {
			TerrainGenerator t = GameEngine.instance.getCurrentEnvironment().worlds[1].terrainGenerator;
			int initial;
			// This is checkpoint 0 of world 1, matching the argument order of the call in
			// CheckpointStartRowAndCount.
			t.init(5, 0, out initial, 1, 0);
			// World 1 opens with two rows, then GROUND GOLD GROUND ENERGY: three skipped rows leave GOLD next.
			Assert.Equal(3, t.skipRows(3));
			Assert.All(Types(t.getNextRows(1, true, new List<TerrainRow>())[0]), c => Assert.Equal(T.GOLD, c));
			// Skipping past the last sequence starts over, as generation does.
			Assert.Equal(100, t.skipRows(100));
			// Generation still yields a row after the skip.
			Assert.Single(t.getNextRows(1, true, new List<TerrainRow>()));
		}
	}

	static bool Kills(T t) { return t == T.DEATH || t == T.STONE; }

	[Fact]
	public void RandomRowNeverPutsAKillingCellAfterAKillingOne() {
		using (TestGame g = new TestGame()) {
			RowsProducer p = GameEngine.instance.getCurrentEnvironment().menuWorld.terrainGenerator.rowProducer;
			SimpleRowSequence s = new GameObject("simple").AddComponent<SimpleRowSequence>();
			foreach (T t in new[] { T.DEATH, T.STONE, T.GOLD }) {
				GameObject o = new GameObject("p" + t);
				o.transform.parent = s.transform;
				o.AddComponent<CellProbability>().cellType = t;
			}
			// Twenty rows are built from DEATH, STONE and GOLD cells.
			s.toGenerate = 20;
			s.init();
			List<TerrainRow> rows = s.getNextRows(p, 20, true, Vector3.zero, new List<TerrainRow>(), 0);
			Assert.Equal(20, rows.Count);
			int killing = 0;
			foreach (TerrainRow r in rows) {
				T[] c = Types(r);
				// Neighbouring cells may not both kill, and the failure message lists the row's
				// types.
				for (int i = 1; i < c.Length; i++)
					Assert.False(Kills(c[i]) && Kills(c[i - 1]), string.Join(",", c));
				killing += c.Count(Kills);
			}
			// At least one killing cell appears, so the check above was not passed merely by rows
			// without any.
			Assert.True(killing > 0);
		}
	}

	/// <summary>
	/// World 0 checkpoint 1 starts at row 13, of 2 checkpoints. World 1 checkpoint 1 starts at row
	/// 6, of 3 checkpoints.
	/// </summary>
	[Theory]
	[InlineData(0, 1, 13, 2)]
	[InlineData(1, 1, 6, 3)]
	public void CheckpointStartRowAndCount(int world, int checkpoint, int startRow, int checkpoints) {
		using (TestGame g = new TestGame()) {
			TerrainGenerator t = GameEngine.instance.getCurrentEnvironment().worlds[world].terrainGenerator;
			int initial;
			t.init(5, checkpoint, out initial, world, 0);
			Assert.Equal(startRow, initial);
			Assert.Equal(checkpoints, t.getCheckpointsNumber());
		}
	}
}
