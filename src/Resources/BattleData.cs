/*
 * Builds the battle prefabs the host registers: the battle manager with its sound slots and
 * critical-hit particles, the enemy name and HP bar, and the enemy table. EnemyList fills five
 * enemies through the Enemy helper, which fixes level 1, the "Kage" image and a shared
 * normal-attack line. Each entry therefore states only its stats and its special moves. Every
 * builder takes the requested path, but only EnemyList passes it on, to Root.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneParts;

// 戦闘のプレハブとデータ（MG/BattleMG、UI/EnemyBar、DataList/EnemyList{層}）
public static class BattleData
{
	// MG/BattleMG（タグMG）：効果音とクリティカルの粒子３つ
	public static GameObject BattleMG(string path)
	{
		GameObject go = new GameObject("BattleMG");
		go.tag = "MG";
		BattleMG B = go.AddComponent<BattleMG>();
		// Thirteen slots are filled as Sound/SE/Battle0 to Battle12. Resources.Load gives null for
		// a clip it cannot find, so a missing file leaves a null slot rather than a shorter array.
		B.SE = new AudioClip[13];
		for (int i = 0; i < B.SE.Length; i++) B.SE[i] = Resources.Load<AudioClip>("Sound/SE/Battle" + i);
		B.CritPart = new ParticleSystem[3];
		// The three particle systems sit on children named Critical0 to Critical2, in that index
		// order.
		for (int i = 0; i < 3; i++) B.CritPart[i] = Obj("Critical" + i, go.transform).AddComponent<ParticleSystem>();
		return go;
	}

	// UI/EnemyBar（タグEnemy）：敵の名前、HP、バー
	public static GameObject EnemyBar(string path)
	{
		GameObject go = new GameObject("EnemyBar", typeof(RectTransform));
		go.tag = "Enemy";
		EnameCtrl EN = go.AddComponent<EnameCtrl>();
		EN.Tex = Text("EnemyName", go.transform);
		EN.hp = Text("EnemyHP", go.transform);
		// The HP text starts disabled, so Program.Show leaves it out until other code enables it.
		EN.hp.enabled = false;
		EN.bar = Obj("EnemyHPBar", go.transform).AddComponent<Bar>();
		EN.bar.max = EN.bar.gameObject.AddComponent<Image>();
		EN.bar.rest = Image("Rest", EN.bar.transform);
		// The six colours run white, white, white, then grey, grey, grey.
		EN.bar.col = new Color[] { Color.white, Color.white, Color.white, Color.grey, Color.grey, Color.grey };
		return go;
	}

	/// <summary>
	/// UAtype, UAval and UAtex are parallel arrays: move i, its value and its line share index i.
	/// Each call here passes them at equal lengths.
	/// </summary>
	static Enemy Enemy(string name, int hp, int str, int uap, int nap, Sk_E[] ua, int[] val, string[] tex)
	{
		Enemy e = new Enemy();
		e.Name = name; e.LV = 1; e.HP = hp; e.Str = str; e.UAp = uap; e.NAp = nap; e.RAtype = 0; e.ExpDp = 0;
		e.UAtype = ua; e.UAval = val; e.UAtex = tex; e.Img = "Kage"; e.Moya = 0;
		e.NAtex = new string[] { "$Eが$Pに襲いかかった！" };
		return e;
	}

	// DataList/EnemyList{層}：0ふつう 1怒り 2噂 3膨らむ 4すべての特殊行動
	public static GameObject EnemyList(string path)
	{
		GameObject go = Root(path);
		EnemyList list = go.AddComponent<EnemyList>();
		list.MoyaNameT = new string[] { "黒いもや", "赤いもや" };
		// These ten kinds pair index by index with the last enemy's ten values and ten lines. For
		// example, index 6 is attack with value 15, and index 8 is charge with value 15.
		Sk_E[] all = { Sk_E.emo_A, Sk_E.emo_S, Sk_E.emo_E, Sk_E.emo_F, Sk_E.NA_emo, Sk_E.escape, Sk_E.attack, Sk_E.voice, Sk_E.charge, Sk_E.none };
		// The table is the same for every layer; the path reaches only Root.
		list.Id = new Enemy[] {
			Enemy("うごめく影", 6, 2, 0, 12, new Sk_E[] { Sk_E.none }, new int[] { 0 }, new string[] { "" }),
			Enemy("怒りの影", 30, 1, 12, 12, new Sk_E[] { Sk_E.emo_A }, new int[] { 3 }, new string[] { "$Eが$Pをにらんだ！" }),
			Enemy("噂の影", 30, 1, 12, 12, new Sk_E[] { Sk_E.voice }, new int[] { 0 }, new string[] { "$Eがひそひそ話している..." }),
			Enemy("膨らむ影", 30, 1, 12, 12, new Sk_E[] { Sk_E.attack }, new int[] { 20 }, new string[] { "$Eが膨らんで襲いかかった！" }),
			Enemy("うつろな影", 30, 2, 6, 6, all, new int[] { 1, 1, 1, 1, 1, 0, 15, 0, 15, 0 },
				new string[] { "怒りの声", "悲しみの声", "虚しい声", "恐ろしい声", "$Eの呪い！", "$Eは様子を見ている", "$Eが膨らんだ！", "$Eがささやいた", "$Eが力をためた！", "$Eの重い一撃！" }),
		};
		return go;
	}
}
