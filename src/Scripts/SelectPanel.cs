/*
 * Fills the skill-shop slots from str and shows a button only where the text is non-empty. Pick
 * reports the slot to the current state's E_Panel, advances the event on EventMG and removes the
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

// スキルショップの選択パネル（9:やめる）
public class SelectPanel : MonoBehaviour {
	public Text[] texts;
	public Button[] buttons;

	public virtual void SkillShop(int[] skills, string[] str) {
		for (int i = 0; i < texts.Length; i++) {
			bool on = i < str.Length && !string.IsNullOrEmpty(str[i]);
			texts[i].text = on ? str[i] : string.Empty;
			buttons[i].gameObject.SetActive(on);
		}
	}

	public virtual void Pick(int sl) {
		EventMG EM = GameObject.FindWithTag("MG").GetComponent<EventMG>();
		EM.TL_js[EM.TL].state[EM.now].GetComponent<E_Panel>().Chosen(sl);
		EM.PL.Heart.GetComponent<Image>().enabled = true;
		EM.StartCoroutine(EM.Next());
		Destroy(gameObject);
	}
}
