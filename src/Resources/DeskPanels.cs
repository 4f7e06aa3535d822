/*
 * Builds the sub-panels opened at the desk. Each builder creates a panel root, adds its manager
 * and makes child buttons whose clicks call back into that manager with a per-loop index. It fills
 * the manager's arrays so that slot i of each array belongs to the same button. Labels, hint
 * strings and starting choice values are set here. Choosing, writing and paging happen in the
 * managers.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneParts;

// UI/R_…SubPanel：机で開くパネル（手紙、川柳、炭酸、Kauzou、メッセージ）
public static class DeskPanels
{
	/// <summary>
	/// Every letter gets the same four lines, with AppearHead and WritableHead at 0. Only the
	/// recipient and the two end values differ.
	/// </summary>
	static Letter Letter(string to, int appearEnd, int writableEnd)
	{
		Letter l = new Letter();
		l.To = to; l.Text = new string[] { "お元気ですか。", "こちらは元気です。", "夢をよく見ます。", "また会いたいです。" };
		l.checkflg = 0; l.AppearHead = 0; l.AppearEnd = appearEnd; l.WritableHead = 0; l.WritableEnd = writableEnd;
		l.PosiComment = to + "に書こう。"; l.NegaComment = "…今は、これ以上書けない。";
		return l;
	}

	// 手紙（0〜11、12は記憶のコピー）
	public static GameObject Letter(string path)
	{
		GameObject go = new GameObject("R_LetterSubPanel", typeof(RectTransform));
		R_LetterSubMG mg = go.AddComponent<R_LetterSubMG>();
		mg.List = go.AddComponent<LetterList>();
		mg.List.Id = new Letter[13];
		// Index 0 is 母さん and index 1 is ミチカ; the rest are named "誰か" plus the index. AppearEnd is
		// 99 for the first two and -1 otherwise. WritableEnd is -1 only for index 1. Two traces:
		// i=1 gives appear 99 and writable -1; i=5 gives "誰か5", appear -1 and writable 99.
		for (int i = 0; i < 12; i++) mg.List.Id[i] = Letter(i == 0 ? "母さん" : i == 1 ? "ミチカ" : "誰か" + i, i < 2 ? 99 : -1, i == 1 ? -1 : 99);
		mg.List.Id[12] = Letter("記憶のコピー", 99, 99);
		// Both flag arrays match the 13 letters one for one and start all false.
		mg.appear = new bool[13];
		mg.writable = new bool[13];
		mg.paper = Image("Paper", go.transform).gameObject;
		mg.Name = new Text[13];
		for (int i = 0; i < 13; i++)
		{
			// Copying i into n gives each listener its own index. The lambda would otherwise
			// capture the shared loop variable and see 13 after the loop.
			int n = i;
			GameObject b = Obj("Letter" + i, mg.paper.transform);
			b.AddComponent<Button>().onClick.AddListener(() => mg.Chosen(n));
			// The Button and the Text share one child, so Name[i] is the label of the button that
			// calls Chosen(i).
			mg.Name[i] = b.AddComponent<Text>();
		}
		// Only slot 12, the memory copy, gets an outline.
		mg.Name[12].gameObject.AddComponent<Outline>();
		mg.SubT = RoomText("LetterText", go.transform);
		mg.Str0 = new string[] { "誰に書こうかな。" };
		// But[0] labels the Write button and But[1] the Back button. ButStr holds the captions the
		// manager can swap onto them.
		mg.But = new Text[] { Text("WriteLabel", Button("Write", go.transform, mg.Write).transform, "書く"), Text("BackLabel", Button("Back", go.transform, mg.Back).transform, "やめる") };
		mg.ButStr = new string[] { "書く", "これにする", "宛先を選んで", "送る", "やめる" };
		// The choice starts at -1, outside the letter range 0 to 12.
		mg.choice = -1;
		return go;
	}

	// 川柳（半紙３枚）
	public static GameObject Senryu(string path)
	{
		GameObject go = new GameObject("R_SenRyuSubPanel", typeof(RectTransform));
		R_SenRyuSubMG mg = go.AddComponent<R_SenRyuSubMG>();
		mg.Hanshi = new Hanshi[3];
		for (int i = 0; i < 3; i++)
		{
			int n = i;
			Button b = Button("Hanshi" + i, go.transform, () => mg.Chosen(n));
			Hanshi h = b.gameObject.AddComponent<Hanshi>();
			h.tex = new Text[3];
			for (int j = 0; j < 3; j++)
			{
				int l = n * 3 + j;
				h.tex[j] = Text("Line" + i + "_" + j, b.transform);
				// With raycastTarget off, Program.Reach treats these line texts as unreachable, so
				// a host click on them delivers no LineChosen.
				h.tex[j].raycastTarget = false;
				h.tex[j].gameObject.AddComponent<Button>().onClick.AddListener(() => mg.LineChosen(l));
			}
			h.sign = new Text[] { Text("SignDate" + i, b.transform), Text("SignName" + i, b.transform) };
			h.stamp = Image("Stamp" + i, b.transform);
			mg.Hanshi[i] = h;
		}
		mg.SubT = RoomText("SenryuText", go.transform);
		mg.Str0 = new string[] { "一句詠もうか。" };
		mg.But = new Text[] { Text("SenryuWriteLabel", Button("SenryuWrite", go.transform, mg.Write).transform, "書く"), Text("SenryuBackLabel", Button("SenryuBack", go.transform, mg.Back).transform, "やめる") };
		mg.choice = -1;
		return go;
	}

	// 炭酸（３種）
	public static GameObject Tansan(string path)
	{
		GameObject go = new GameObject("R_TansanSubPanel", typeof(RectTransform));
		R_TansanSubMG mg = go.AddComponent<R_TansanSubMG>();
		mg.Img = new Image[3];
		mg.Rest = new Text[3];
		for (int i = 0; i < 3; i++)
		{
			int n = i;
			Button b = Button("Soda" + i, go.transform, () => mg.Chosen(n));
			mg.Img[i] = b.GetComponent<Image>();
			mg.Rest[i] = Text("SodaRest" + i, b.transform);
		}
		mg.select = Rect("SodaSelect", go.transform);
		return go;
	}

	// Kauzou.Ichiba（カード10枚、カテゴリ5、ページ送り、X）
	public static GameObject Kauzou(string path)
	{
		GameObject go = new GameObject("R_KauzouSubPanel", typeof(RectTransform));
		R_KauzouSubMG mg = go.AddComponent<R_KauzouSubMG>();
		// There are three price colours: orange, light blue and white.
		mg.priceColor = new Color[] { new Color(1, 0.8f, 0.3f, 1), new Color(0.6f, 0.8f, 1, 1), Color.white };
		mg.comment = new Text[4];
		for (int i = 0; i < 4; i++) mg.comment[i] = Text("KauzouComment" + i, go.transform);
		mg.handle = Text("Handle", go.transform);
		mg.panel = Image("KauzouBack", go.transform).gameObject;
		mg.item = new ShopItem[10];
		mg.Card = new GameObject[10];
		mg.Cimg = new Image[10];
		mg.Iimg = new Image[10];
		mg.Iname = new Text[10];
		mg.Iprice = new Text[10];
		mg.Icaption = new Text[10];
		for (int i = 0; i < 10; i++)
		{
			int n = i;
			Button b = Button("Card" + i, go.transform, () => mg.Chosen(n));
			mg.Card[i] = b.gameObject;
			mg.Cimg[i] = b.GetComponent<Image>();
			mg.Iimg[i] = Image("CardImg" + i, b.transform);
			mg.Iname[i] = Text("CardName" + i, b.transform);
			mg.Iprice[i] = Text("CardPrice" + i, b.transform);
			mg.Icaption[i] = Text("CardCaption" + i, b.transform);
		}
		mg.categoryButton = new Button[5];
		for (int i = 0; i < 5; i++)
		{
			int n = i;
			mg.categoryButton[i] = Button("Category" + i, go.transform, () => mg.CategorySet(n));
			// Category buttons start non-interactable, so host clicks on them are ignored until
			// the manager enables them.
			mg.categoryButton[i].interactable = false;
		}
		// pageScroll[0] is the previous-page button (false) and [1] the next-page button (true).
		mg.pageScroll = new GameObject[] { Button("PagePrev", go.transform, () => mg.PageScroll(false)).gameObject, Button("PageNext", go.transform, () => mg.PageScroll(true)).gameObject };
		mg.X = Button("X", go.transform, mg.Back);
		// The close button also starts non-interactable.
		mg.X.interactable = false;
		return go;
	}

	// メッセージ（受信一覧、返信２つ、ページ送り、X）
	public static GameObject Message(string path)
	{
		GameObject go = new GameObject("R_MessageSubPanel", typeof(RectTransform));
		R_MessageSubMG mg = go.AddComponent<R_MessageSubMG>();
		Transform frame = Rect("MessageFrame", go.transform);
		Transform view = Rect("MessageView", frame);
		mg.scroll = Obj("MessageScroll", view).AddComponent<ScrollPanel>();
		// rect and par both point at the scroll object's own RectTransform.
		mg.scroll.rect = mg.scroll.par = (RectTransform)mg.scroll.transform;
		// Mails, headers, body, back button and replies are all parented under the scrolled
		// object.
		Transform list = mg.scroll.transform;
		mg.L_r = new Text[4];
		mg.L_d = new Text[4];
		mg.L_f = new Text[4];
		for (int i = 0; i < 4; i++)
		{
			int n = i;
			Button b = Button("Mail" + i, list, () => mg.Chosen(n));
			mg.L_r[i] = Text("MailRead" + i, b.transform);
			mg.L_d[i] = Text("MailDate" + i, b.transform);
			mg.L_f[i] = Text("MailFrom" + i, b.transform);
		}
		mg.Dt = Text("DateHead", list);
		mg.Fr = Text("FromHead", list);
		mg.Header = Text("Header", list);
		mg.Body = Text("Body", list);
		mg.back = Text("MailBackLabel", Button("MailBack", list, mg.Back).transform, "戻る");
		mg.Reply = new Text[2];
		mg.RepBut = new Button[2];
		for (int i = 0; i < 2; i++)
		{
			int n = i;
			mg.RepBut[i] = Button("Reply" + i, list, () => mg.ReplyChosen(n));
			// Reply buttons start non-interactable, so they ignore clicks until the manager turns
			// them on.
			mg.RepBut[i].interactable = false;
			mg.Reply[i] = Text("ReplyText" + i, mg.RepBut[i].transform);
		}
		mg.pageArrow = new Button[2];
		// Here index 0 is next and index 1 is previous, the reverse of Kauzou's pageScroll order.
		string[] arrows = { "PageNext", "PagePrev" };
		for (int i = 0; i < 2; i++)
		{
			// next is copied per pass, so each arrow's lambda keeps its own direction.
			bool next = i == 0;
			mg.pageArrow[i] = Button("Mail" + arrows[i], go.transform, () => mg.Pagenate(next));
			Text("Mail" + arrows[i] + "Label", mg.pageArrow[i].transform, next ? "次" : "前");
		}
		mg.Nummy = Text("Nummy", go.transform);
		mg.X = Button("MailX", go.transform, mg.Close);
		mg.X.interactable = false;
		return go;
	}
}
