/*
 * Declares the serializable enumerations shared by the game scripts. None of them sets explicit
 * values, so each member takes its position counted from zero, and reordering or inserting members
 * changes the integer every later name maps to.
 */
using System;

[System.Serializable]
public enum Astate	{
	off,
	dragL,
	dragR,
	dragU,
	dragD,
	touch,
	reset,
	item,
}
[System.Serializable]
public enum BagCat {
	money,
	cider,
	card,
	magic,
	nuigurumi,
	furniture,
	seasoning,
}
[System.Serializable]
public enum BagFrom {
	Kauzou,
	michika,
	asa,
	mama,
	papa,
	hatenaki,
}
[System.Serializable]
public enum Em_para {
	/// <summary>
	/// The cap_ members come first and the dmg_ members follow in the same Anger, Empty, Sad, Fear
	/// order, which differs from the Anger, Sad, Empty, Fear order of Emtype.
	/// </summary>
	cap_Anger,
	cap_Empty,
	cap_Sad,
	cap_Fear,
	dmg_Anger,
	dmg_Empty,
	dmg_Sad,
	dmg_Fear,
}
[System.Serializable]
public enum Emtype {
	Anger,
	Sad,
	Empty,
	Fear,
}
[System.Serializable]
public enum From {
    arashi,
    michika,
    asa,
    mother,
    father,
    poemer,
    matsuri,
    takeshi,
    takeshi2,
}
[System.Serializable]
public enum It_Ef{
    heal,
    emo_heal,
    xx_voice,
    weapon,
    shield,
    friend,
    skill,
    up_mhp,
    up_para,
    none,
    up_dp,
}
[System.Serializable]
public enum Money {
	JPY,
	RM,
	ZP,
}
[System.Serializable]
public enum PCtype {
	scope,
	item,
	arm,
	skill,
	DP,
	MHP,
	dreamTime,
	letterBottle,
	capaBelonging,
	capaEmotion,
}
[System.Serializable]
public enum Pl_para {
    HP,
    MHP,
    confidence,
    hope,
    courage,
    talk,
    DP,
    EXP,
    LV,
    DreamTime,
    friend,
    emotion,
    voice,
}
[System.Serializable]
public enum PlayerName {
	family,
	family1,
	first,
	first2,
	full,
}
[System.Serializable]
public enum Sc_para {
	Lane,
    Depth,
    ShopEXP,
    ShopLV,
    xx0,
    EnemyId,
    FullBelong,
    CapaBelongings,
    Subjectivity,
    Flexibility,
    xx1,
    xx2,
    xx3,
    xx4,
    HikaruCall,
    CatEXP,
}
[System.Serializable]
public enum Senryu {
	none,
	written,
	fix,
	made,
}
[System.Serializable]
public enum Sk_E {
	/// <summary>
	/// The first four members follow the Anger, Sad, Empty, Fear order that Emtype uses.
	/// </summary>
	emo_A,
	emo_S,
	emo_E,
	emo_F,
	NA_emo,
	escape,
	attack,
	voice,
	charge,
	none,
}
[System.Serializable]
public enum Sk_P {
	heal,
    emo_heal,
    voice,
    attack,
    guard,
    xxleave,
    none,
}
[System.Serializable]
public enum Talk {
	none,
	P,
	other,
	none_white,
}
