/*
 * Localizes the UI once at startup from the device's system language. Awake picks one language
 * branch and builds the Resources path for that language's sprites. It writes the chosen strings
 * into the serialized Text labels and into public static fields that other code reads through the
 * class. It then swaps button sprites by name and calls LoadOtherAppTitles to fill the shared
 * promo dictionary. GetOtherAppPromoText is static and reads the state that LoadOtherAppTitles
 * set, so its text is only meaningful after an Awake has run; setLocalizedPrice does not depend on
 * Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SettingsLocale : MonoBehaviour {
	/// <summary>
	/// Holds every asset that Resources.LoadAll returned for the chosen language, not only sprites;
	/// it stays null until Awake runs.
	/// </summary>
	private object[] localizedSprites;	
	/// <summary>
	/// Starts as 29 empty slots, but Unity replaces this with the serialized array from the
	/// Inspector; null slots are skipped during sprite matching.
	/// </summary>
	public Image[] buttons = new Image[29];	
	
	/// <summary>
	/// Awake uses each of these labels without a null check, except priceText and pricePromoText,
	/// which only setLocalizedPrice uses. If one is unassigned, Awake throws partway, and later
	/// strings, the sprite swap and the promo titles are never set.
	/// </summary>
	public Text AskRateText;
	public Text LoadingText;
	public Text LoadingTextBackground;
	public Text SavingText;
	public Text UpdateText;	
	public Text noadsText;
	public Text noadsPromoText;
	public Text restoreText;
	public Text priceText;
	public Text pricePromoText;
	public Text AskFacebookText;

	/// <summary>
	/// Static strings that Awake sets. They stay null until the first Awake, and each later Awake
	/// overwrites them for every reader.
	/// </summary>
	public static string PushTitle;
	public static string PushText1;
	public static string PushText2;	
	public static string restorePopupTitle;
	public static string restorePopupSucces;
	public static string restoreFailed;
	public static string LanguageCode;		

	public static string ShareTitle;
	public static string ShareMessage;
	public static string AskRateTextWP;
	public static string AskRateTitleWP;
	/// <summary>
	/// Resources-relative prefix plus a language suffix, for example "Translate/translatesheet_de"
	/// for German.
	/// </summary>
	public static string PathToLocaleFile;
	
	/// <summary>
	/// The two halves that GetOtherAppPromoText joins around an app title. An empty first half
	/// makes the title lead the sentence.
	/// </summary>
	private static string firstPartOffPromoText;
	private static string lastPartOffPromoText;
	
	/// <summary>
	/// Maps a package name to a localized title. It is static, so all instances share one table,
	/// which LoadOtherAppTitles clears and refills.
	/// </summary>
	private static Dictionary<string, string> OtherAppTitles = new Dictionary<string, string>();	
	private static SettingsLocale _instance;	
	/// <summary>
	/// Lazy lookup. Unity's overloaded == treats a destroyed component as null, so after the cached
	/// one is destroyed the next read searches the scene again. It returns null when no active
	/// SettingsLocale exists.
	/// </summary>
	public static SettingsLocale instance {
		get {
			if(_instance == null) {
				_instance = GameObject.FindObjectOfType<SettingsLocale>();
			}
			
			return _instance;
		}
	}	
	/// <summary>
	/// Returns the array itself, not a copy, so a caller that changes its elements changes what
	/// this component holds.
	/// </summary>
	public object[] LocalizedSprites {
		get { return localizedSprites; }
	}

	/// <summary>
	/// Unity calls Awake once per instance. Each pass restarts PathToLocaleFile from the bare
	/// prefix, so the suffix is never appended twice.
	/// </summary>
	void Awake() {		
		PathToLocaleFile = "Translate/translatesheet_";
		// Only the eight listed languages get their own strings. Any other system language, such
		// as Japanese or ChineseTraditional, takes the default branch and the "en" sheet.
		switch(Application.systemLanguage) {			
		case SystemLanguage.Dutch:		
			PathToLocaleFile += "nl";
			LanguageCode = "nl";
			AskRateText.text = "Vind je dit een Leuke app?";
			AskRateTextWP = "Vind je dit een leuke app? Help ons met een rating.";
			AskRateTitleWP = string.Empty;			
			ShareTitle = "Leuke Tekening";
			ShareMessage = "Ook zin om te tekenen? Maak je eigen: ";
			LoadingText.text = "Laden";
			LoadingTextBackground.text = "Laden";
			SavingText.text = "Opslaan..";
			UpdateText.text = "We hebben deze app volledig opnieuw ontworpen. Ontdek alle nieuwe mogelijkheden! Veel plezier!";			
			PushTitle = "Meiden Kleurplaten";
			PushText1 = "Zin om je kleurplaat af te maken?";
			PushText2 = "Er wacht nog een kleurplaat om af te maken.";			
			noadsText.text = "Nooit meer advertenties in deze app?";			
			noadsPromoText.text = "Nooit meer advertenties in deze app?";
			restoreText.text = "Al eerder gekocht? ";			
			restorePopupTitle = "Herstellen aankoop";
			restorePopupSucces = "Gelukt";
			restoreFailed = "Mislukt";
			AskFacebookText.text = "Wil je vrienden mee laten genieten? Deel deze app op Facebook.";
			break;
		case SystemLanguage.German:				
			PathToLocaleFile += "de";
			LanguageCode = "de";
			AskRateText.text = "Nette app?";
			AskRateTextWP = "Nette app? Bitte geben Sie eine Rezension..";
			AskRateTitleWP = string.Empty;
			ShareTitle = "Schöne Zeichnung";
			ShareMessage = "Lust zu malen? Erstelle deine eigenen Entwürfe: ";
			LoadingText.text = "Wird geladen";
			LoadingTextBackground.text = "Wird geladen";
			SavingText.text = "..Speichern..";
			UpdateText.text = "Wir haben diese App neu gestaltet. Entdecke alle neuen Funktionen. Viel Spaß!";			
			PushTitle = "Malvorlagen für Mädchen";
			PushText1 = "Möchten Sie Ihre Zeichnung fortsetzen?";
			PushText2 = "Möchten Sie Ihre Zeichnung beenden?";			
			noadsText.text = "Keine Anzeigen in dieser App?";			
			noadsPromoText.text = "Keine Anzeigen in dieser App?";
			restoreText.text = "Bereits gekauft? ";			
			restorePopupTitle = "Wiederherstellen kauf";
			restorePopupSucces = "Erfolgreich";
			restoreFailed = "Nicht erfolgreich";
			AskFacebookText.text = "Bitte teilen Sie diese App auf Facebook..";
			break;
		case SystemLanguage.French:				
			PathToLocaleFile += "fr";
			LanguageCode = "fr";
			AskRateText.text = "Tu aimes cette app?";
			AskRateTextWP = "Tu aimes cette app? S'il vous plait nous donner votre avis..";
			AskRateTitleWP = string.Empty;
			ShareTitle = "Joli Dessin";
			ShareMessage = "Tu veux dessiner ? Creer ton dessin: ";
			LoadingText.text = "Chargement..";
			LoadingTextBackground.text = "Chargement..";
			SavingText.text = "..Enregistrement..";
			UpdateText.text = "Nous avons actualise cette app. Decouvre les nouvelles fonctions. Amuse-toi bien !";			
			PushTitle = "Peinture pour filles";
			PushText1 = "Vous voulez terminer votre dessin?";
			PushText2 = "Voulez-vous continuer votre dessin?";			
			noadsText.text = "Supprimer les annonces dans cette app?";			
			noadsPromoText.text = "Supprimer les annonces dans cette app?";
			restoreText.text = "Deja achete? ";			
			restorePopupTitle = "Restaurer des achats";
			restorePopupSucces = "Succes";
			restoreFailed = "Manque";
			AskFacebookText.text = "Partagez cette app sur Facebook..";
			break;
		case SystemLanguage.Portuguese:	
			
			PathToLocaleFile += "pt";
			LanguageCode = "pt";
			AskRateText.text = "Voce gosta deste aplicativo?";
			AskRateTextWP = "Voce gosta deste aplicativo? Por favor, de-nos uma classificacao.";
			AskRateTitleWP = string.Empty;
			ShareTitle = "Desenho bonito";
			ShareMessage = "Também gosta de desenhar? Crie o seu proprio:";
			LoadingText.text = "Carregando..";
			LoadingTextBackground.text = "Carregando..";
			SavingText.text = "..Salvando..";
			UpdateText.text = "O nosso aplicativo foi completamente remodelado. Descubra todas as novas funcionalidades. Divirta-se!";			
			PushTitle = "Tinta para meninas";
			PushText1 = "Você quer terminar o seu desenho?";
			PushText2 = "Você tem um desenho inacabado. Você quer que a acabar?";			
			noadsText.text = "Remover anuncios nesta aplicativo?";			
			noadsPromoText.text = "Remover anuncios nesta aplicativo?";
			restoreText.text = "Ja adquiridos? ";			
			restorePopupTitle = "Restaurar Compras";
			restorePopupSucces = "Sucesso";
			restoreFailed = "Falhou";
			AskFacebookText.text = "Compartilhe este app no Facebook..";
			break;
		case SystemLanguage.Spanish:			
			PathToLocaleFile += "es";
			LanguageCode = "es";
			AskRateText.text = "¿Te gusta esta app?";
			AskRateTextWP = "¿Te gusta esta app? Por favor dénos una opinión.";
			AskRateTitleWP = string.Empty;
			ShareTitle = "Bonito dibujo";
			ShareMessage = "¿Quieres dibujar también? Crea tu propio dibujo: ";
			LoadingText.text = "Cargando..";
			LoadingTextBackground.text = "Cargando..";
			SavingText.text = "..Guardando..";
			UpdateText.text = "Hemos redisenado por completo esta app. Descubre todas las nuevas posibilidades. ¡Disfruta!";			
			PushTitle = "Pintura para niñas";
			PushText1 = "Usted quiere terminar su dibujo?";
			PushText2 = "Usted tiene un dibujo sin terminar. ¿Quieres acabarla?";			
			noadsText.text = "Evitar los anuncios en esta app?";			
			noadsPromoText.text = "Evitar los anuncios en esta app?";
			restoreText.text = "Ya comprado? ";			
			restorePopupTitle = "Restaurar Compras";
			restorePopupSucces = "Exitoso";
			restoreFailed = "Fracasado";
			AskFacebookText.text = "Compartir esta app en Facebook..";
			break;
		case SystemLanguage.Italian:			
			PathToLocaleFile += "it";
			LanguageCode = "it";
			AskRateText.text = "Ti piace questa app? ";
			AskRateTextWP = "Ti piace questa app? Vi preghiamo di darci un voto.";
			AskRateTitleWP = string.Empty;
			ShareTitle = "Bel disegno";
			ShareMessage = "Anche a te piace disegnare? Prova anche tu: ";
			LoadingText.text = "Caricamento..";
			LoadingTextBackground.text = "Caricamento..";
			SavingText.text = "..Salvataggio..";
			UpdateText.text = "Questa app è stata completamente ridisegnata! Scopri tutte le nuove funzionalità! Buon divertimento!";			
			PushTitle = "Vernice per le ragazze";
			PushText1 = "Vuoi finire il disegno?";
			PushText2 = "Avete un disegno incompiuto. Vuoi finire?";			
			noadsText.text = "Rimuovere gli annunci in questa app?";			
			noadsPromoText.text = "Rimuovere gli annunci in questa app?";
			restoreText.text = "Già acquistato? ";			
			restorePopupTitle = "Ripristinare acquisti";
			restorePopupSucces = "Successo";
			restoreFailed = "Non riuscita";
			AskFacebookText.text = "Condividi questa app su Facebook..";
			break;
		case SystemLanguage.Russian:		
			PathToLocaleFile += "ru";
			LanguageCode = "ru";
			AskRateText.text = "Понравилось приложение?";
			AskRateTextWP = "Понравилось приложение? Пожалуйста, дайте нам голос.";
			AskRateTitleWP = string.Empty;
			// The Russian branch switches AskRateText, noadsText, noadsPromoText and restoreText
			// to the engine's built-in Arial font. All other labels keep the font they were given
			// in the scene.
			AskRateText.font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;			
			ShareTitle = "Красивая графика";
			ShareMessage = "Нравится рисунок? Создай свой:  ";
			LoadingText.text = "Загрузка…";
			LoadingTextBackground.text = "Загрузка…";
			SavingText.text = "Сохранение";
			UpdateText.text = "Мы изменили дизайн. Раскрой новые возможности игры!";			
			PushTitle = "Краска для девочек";
			PushText1 = "Вы хотите, чтобы закончить свой рисунок?";
			PushText2 = "AУ вас есть незаконченное рисунок. Вы хотите, чтобы закончить его?";			
			noadsText.text = "удалить объявления в этом приложении.";
			noadsText.font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;			
			noadsPromoText.text = "удалить объявления в этом приложении.";
			noadsPromoText.font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
			restoreText.text = "уже купили? ";			
			restoreText.font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;			
			restorePopupTitle = "восстановить покупку";
			restorePopupSucces = "успех";
			restoreFailed = "не удалось";
			AskFacebookText.text = "Please share this app on Facebook";
			break;
		case SystemLanguage.ChineseSimplified:					
			PathToLocaleFile += "cn";
			LanguageCode = "cn";
			AskRateText.text = "评价我们?";
			AskRateTextWP = "评价我们? 请给我们一票。";
			AskRateTitleWP = string.Empty;
			// The Chinese branch switches the same four labels to built-in Arial as the Russian
			// branch does.
			AskRateText.font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
			ShareTitle = string.Empty;			
			ShareMessage = "也喜欢画画吗？创作你自己的：";
			LoadingText.text = "载入中…";
			LoadingTextBackground.text = "载入中…";
			SavingText.text = "保存中";
			UpdateText.text = "我们完全重新设计了该app，请体验所有的新功能。祝你玩开心！";			
			PushTitle = "漆女孩";
			PushText1 = "你要完成你的圖紙？";
			PushText2 = "你有一個未完成的圖紙。你想完成它？";			
			noadsText.text = "在此應用程序中刪除廣告?";			
			noadsText.font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
			noadsPromoText.text = "在此應用程序中刪除廣告?";
			noadsPromoText.font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
			restoreText.text = "恢復報價";			
			restoreText.font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;			
			restorePopupTitle = "恢復報價";
			restorePopupSucces = "成功";
			restoreFailed = "失敗";
			AskFacebookText.text = "Please share this app on Facebook";
			break;
		default:
			PathToLocaleFile += "en";
			LanguageCode = "en";
			AskRateText.text = "Do you like this app?";
			AskRateTextWP = "Do you like this app? Please give us a rating.";
			AskRateTitleWP = string.Empty;			
			ShareMessage = "Like to draw too? Create your own: ";
			LoadingText.text = "Loading..";
			LoadingTextBackground.text = "Loading..";
			SavingText.text = "..Saving..";
			UpdateText.text = " We completely redesigned this app. Discover all the new features. Enjoy it!";			
			PushTitle = "Coloring Book for girls";
			PushText1 = "Do you want to finish your drawing?";
			PushText2 = "You have an unfinished drawing. Do you want to finish it?";			
			noadsText.text = "Remove ads in this app?";			
			noadsPromoText.text = "Remove ads in this app?";
			restoreText.text = "Already bought: "; 			
			restorePopupTitle = "Restore Purchase";
			restorePopupSucces = "Success";
			restoreFailed = "Failed";
			AskFacebookText.text = "Please share this app on Facebook";

			break;
		}	
		// Resources.LoadAll returns an empty array when nothing exists at the path. In that case
		// the loop below does nothing and the buttons keep their scene sprites.
		localizedSprites = Resources.LoadAll(PathToLocaleFile);		
		foreach(Object o in localizedSprites) {			
			// The exact type comparison skips any other loaded assets, such as the source texture,
			// and would also skip an asset whose type only derives from Sprite.
			if(o.GetType() == typeof(Sprite)) {
				Sprite s = o as Sprite;
				// A sprite is matched to a button when the sprite's name equals the button
				// GameObject's name. One sprite can go to several buttons with the same name, and
				// if two sprites share a name, the later one in the array wins. The work is
				// sprites × buttons name comparisons.
				foreach(Image b in buttons) {
					if(b != null && b.gameObject.name == s.name) {
						b.sprite = s;
					}
				}
			}
		}
		// This runs last, so an exception earlier in Awake leaves the promo dictionary and text
		// halves unfilled.
		LoadOtherAppTitles();
    }
	
	/// <summary>
	/// Builds the label from the caller's price string, which is used as given, plus a prefix
	/// chosen by the current system language. For example, German with "1,99" gives "Preis: 1,99".
	/// The Chinese prefix has no colon, only a space.
	/// </summary>
	public void setLocalizedPrice(string price) {
		switch(Application.systemLanguage) {			
		case SystemLanguage.Dutch:	
			priceText.text = "Prijs: " + price;
			break;
		case SystemLanguage.German:				
			priceText.text = "Preis: " + price;
			break;
		case SystemLanguage.French:				
			priceText.text = "Prix: " + price;
			break;
		case SystemLanguage.Portuguese:				
			priceText.text = "Preco: " + price;
			break;
		case SystemLanguage.Spanish:			
			priceText.text = "Precio: " + price;
			break;
		case SystemLanguage.Italian:			
			priceText.text = "Prezzo: " + price;
			break;
		case SystemLanguage.Russian:		
			priceText.text = "Цена: " + price;
			break;
		case SystemLanguage.ChineseSimplified:					
			priceText.text = "價格 " + price;
			break;
		default:
			priceText.text = "Price: " + price;			
			break;
		}
		// The promo label always copies the final text, so both labels show the same string.
		pricePromoText.text = priceText.text;
	}
	
	/// <summary>
	/// Fills OtherAppTitles and the two promo halves for the system language. Each branch decides
	/// which packages get a title; any package without a key falls back to the generic sentence in
	/// GetOtherAppPromoText.
	/// </summary>
	void LoadOtherAppTitles() {
		// Dictionary.Add throws on an existing key. Without this Clear, a second Awake, for
		// example from a second instance or a scene reload, would throw on the first Add.
		OtherAppTitles.Clear();
		switch(Application.systemLanguage) {
		case SystemLanguage.Dutch:	
			firstPartOffPromoText = "Onze gratis";
			lastPartOffPromoText = "kleurplaten app.";
			OtherAppTitles.Add("com.coloring.horse", "paarden");
			OtherAppTitles.Add("com.color.cars", "auto");
			OtherAppTitles.Add("com.coloring.kids", "kinder");
			OtherAppTitles.Add("com.coloring.girls", "meiden");
			OtherAppTitles.Add("com.coloring.girlsfree", "meiden");
			OtherAppTitles.Add("com.kids.club", "dieren");
			OtherAppTitles.Add("com.coloring.dinosaur", "Dino");
			OtherAppTitles.Add("com.coloring.fishdolphins", "dolfijnen");
			OtherAppTitles.Add("com.coloring.football", "voetbal");
			OtherAppTitles.Add("com.coloring.halloween", "Halloween");
			OtherAppTitles.Add("com.coloring.mermaids", "zeemeerminnen");
			OtherAppTitles.Add("com.coloring.planes", "vliegtuigen");
			OtherAppTitles.Add("com.princess.coloring", "prinsessen");
			OtherAppTitles.Add("com.coloring.trains", "treinen");
			OtherAppTitles.Add("com.coloring.love", "Valentijn");
			break;
		case SystemLanguage.German:	
			firstPartOffPromoText = "Unseren freien";
			lastPartOffPromoText = "zeichen app.";
			OtherAppTitles.Add("com.coloring.horse", "Pferde");
			OtherAppTitles.Add("com.color.cars", "Auto");
			OtherAppTitles.Add("com.kids.club", "Tieren");
			OtherAppTitles.Add("com.coloring.kids", "Kinder");
			OtherAppTitles.Add("com.coloring.girls", "Mädchen");
			OtherAppTitles.Add("com.coloring.girlsfree", "Mädchen");
			OtherAppTitles.Add("com.coloring.dinosaur", "Dino");
			OtherAppTitles.Add("com.coloring.fishdolphins", "Delfine");
			OtherAppTitles.Add("com.coloring.football", "Fußball");
			OtherAppTitles.Add("com.coloring.halloween", "Halloween");
			OtherAppTitles.Add("com.coloring.mermaids", "Meerjungfrauen");
			OtherAppTitles.Add("com.coloring.planes", "Flugzeuge");
			OtherAppTitles.Add("com.princess.coloring", "Prinzessin");
			OtherAppTitles.Add("com.coloring.trains", "Züge");
			OtherAppTitles.Add("com.coloring.love", "Liebe");
			break;
		// This table has no com.coloring.kids key, so that package gets the generic sentence in
		// Portuguese.
		case SystemLanguage.Portuguese:
			firstPartOffPromoText = "Nosso ";
			lastPartOffPromoText = "livro de colorir livre.";
			OtherAppTitles.Add("com.coloring.horse", "Cavalos");
			OtherAppTitles.Add("com.color.cars", "Carros");
			OtherAppTitles.Add("com.kids.club", "Animais");			
			OtherAppTitles.Add("com.coloring.girls", "meninas");
			OtherAppTitles.Add("com.coloring.girlsfree", "meninas");
			OtherAppTitles.Add("com.coloring.dinosaur", "Dinossauro");
			OtherAppTitles.Add("com.coloring.fishdolphins", "Golfinhos");
			OtherAppTitles.Add("com.coloring.football", "Futebol");
			OtherAppTitles.Add("com.coloring.halloween", "Halloween");
			OtherAppTitles.Add("com.coloring.mermaids", "Sereias");
			OtherAppTitles.Add("com.coloring.planes", "Aviões");
			OtherAppTitles.Add("com.princess.coloring", "Princesa");
			OtherAppTitles.Add("com.coloring.trains", "Trens");
			OtherAppTitles.Add("com.coloring.love", "Namorados");
			break;
		// From here through the Chinese branch, both girls keys and the kids key are absent. The
		// titles end in a colon because the first half is empty and the title leads the sentence.
		case SystemLanguage.Spanish:	
			firstPartOffPromoText = string.Empty;
			lastPartOffPromoText = "Nuestra app para colorear gratis.";
			OtherAppTitles.Add("com.coloring.horse", "Caballos:");
			OtherAppTitles.Add("com.color.cars", "Carros:");
			OtherAppTitles.Add("com.kids.club", "Animales:");
			OtherAppTitles.Add("com.coloring.dinosaur", "Dinosaurios:");
			OtherAppTitles.Add("com.coloring.fishdolphins", "Delfines:");
			OtherAppTitles.Add("com.coloring.football", "Fútbol:");
			OtherAppTitles.Add("com.coloring.halloween", "Halloween:");
			OtherAppTitles.Add("com.coloring.mermaids", "Sirenas:");
			OtherAppTitles.Add("com.coloring.planes", "Aviones:");
			OtherAppTitles.Add("com.princess.coloring", "Princesa:");
			OtherAppTitles.Add("com.coloring.trains", "Trenes:");
			OtherAppTitles.Add("com.coloring.love", "Valentín:");
			break;
		case SystemLanguage.French:			
			firstPartOffPromoText = string.Empty;
			lastPartOffPromoText = "Notre jeu de coloriage gratuit.";
			OtherAppTitles.Add("com.coloring.horse", "Chevaux:");
			OtherAppTitles.Add("com.color.cars", "Voitures:");
			OtherAppTitles.Add("com.kids.club", "Animaux:");
			OtherAppTitles.Add("com.coloring.dinosaur", "Dinosaures:");
			OtherAppTitles.Add("com.coloring.fishdolphins", "Dauphins:");
			OtherAppTitles.Add("com.coloring.football", "Football:");
			OtherAppTitles.Add("com.coloring.halloween", "Halloween:");
			OtherAppTitles.Add("com.coloring.mermaids", "Sirènes:");
			OtherAppTitles.Add("com.coloring.planes", "Avions:");
			OtherAppTitles.Add("com.princess.coloring", "Princesse:");
			OtherAppTitles.Add("com.coloring.trains", "Trains:");
			OtherAppTitles.Add("com.coloring.love", "Valentin:");
			break;
		case SystemLanguage.Italian:			
			firstPartOffPromoText = string.Empty;
			lastPartOffPromoText = "Nostro gioco da colorare gratis.";
			OtherAppTitles.Add("com.coloring.horse", "Cavalli:");
			OtherAppTitles.Add("com.color.cars", "Automobili:");
			OtherAppTitles.Add("com.kids.club", "Animali:");
			OtherAppTitles.Add("com.coloring.dinosaur", "Dinosauri:");
			OtherAppTitles.Add("com.coloring.fishdolphins", "Delfini:");
			OtherAppTitles.Add("com.coloring.football", "Calcio:");
			OtherAppTitles.Add("com.coloring.halloween", "Halloween:");
			OtherAppTitles.Add("com.coloring.mermaids", "Sirene:");
			OtherAppTitles.Add("com.coloring.planes", "Aeroplani:");
			OtherAppTitles.Add("com.princess.coloring", "Principessa:");
			OtherAppTitles.Add("com.coloring.trains", "Treni:");
			OtherAppTitles.Add("com.coloring.love", "Amore:");
			break;
		case SystemLanguage.Russian:		
			firstPartOffPromoText = string.Empty;
			lastPartOffPromoText = "Наш бесплатный окраска приложение.";
			OtherAppTitles.Add("com.coloring.horse", "Лошади: ");
			OtherAppTitles.Add("com.color.cars", "автомобилей: ");
			OtherAppTitles.Add("com.kids.club", "животные:");
			OtherAppTitles.Add("com.coloring.dinosaur", "Динозавры:");
			OtherAppTitles.Add("com.coloring.fishdolphins", "дельфины:");
			OtherAppTitles.Add("com.coloring.football", "футбол:");
			OtherAppTitles.Add("com.coloring.halloween", "Хэллоуин:");
			OtherAppTitles.Add("com.coloring.mermaids", "Русалки:");
			OtherAppTitles.Add("com.coloring.planes", "Самолеты:");
			OtherAppTitles.Add("com.princess.coloring", "Принцессы:");
			OtherAppTitles.Add("com.coloring.trains", "Поезда:");
			OtherAppTitles.Add("com.coloring.love", "Люблю:");
			break;
		case SystemLanguage.ChineseSimplified:					
			firstPartOffPromoText = string.Empty;
			// Chinese titles mostly end in " -" rather than a colon; they are joined to this half
			// exactly as written.
			lastPartOffPromoText = "我们的免费着色应用程序。";
			OtherAppTitles.Add("com.coloring.horse", "马 -");
			OtherAppTitles.Add("com.color.cars", "汽车 -");
			OtherAppTitles.Add("com.kids.club", "动物:");
			OtherAppTitles.Add("com.coloring.dinosaur", "恐龙 -");
			OtherAppTitles.Add("com.coloring.fishdolphins", "海豚 -");
			OtherAppTitles.Add("com.coloring.football", "足球 -");
			OtherAppTitles.Add("com.coloring.halloween", "万圣节 -:");
			OtherAppTitles.Add("com.coloring.mermaids", "美人鱼 -");
			OtherAppTitles.Add("com.coloring.planes", "飞机 -");
			OtherAppTitles.Add("com.princess.coloring", "公主 -");
			OtherAppTitles.Add("com.coloring.trains", "火车 -");
			OtherAppTitles.Add("com.coloring.love", "喜欢 -");
			break;
		// The fallback table has both girls keys but no com.coloring.kids key. For horses it
		// yields "Our free horses coloring game."
		default:
			firstPartOffPromoText = "Our free";
			lastPartOffPromoText = "coloring game.";						
			OtherAppTitles.Add("com.coloring.horse", "horses");
			OtherAppTitles.Add("com.color.cars", "cars");					
			OtherAppTitles.Add("com.coloring.girls", "girls");
			OtherAppTitles.Add("com.coloring.girlsfree", "girls");
			OtherAppTitles.Add("com.kids.club", "animal");
			OtherAppTitles.Add("com.coloring.dinosaur", "dinosaur");
			OtherAppTitles.Add("com.coloring.fishdolphins", "dolphin");
			OtherAppTitles.Add("com.coloring.football", "soccer");
			OtherAppTitles.Add("com.coloring.halloween", "halloween");
			OtherAppTitles.Add("com.coloring.mermaids", "mermaids");
			OtherAppTitles.Add("com.coloring.planes", "planes");
			OtherAppTitles.Add("com.princess.coloring", "princess");
			OtherAppTitles.Add("com.coloring.trains", "trains");	
			OtherAppTitles.Add("com.coloring.love", "Valentines");
			break;
		}
	}

	/// <summary>
	/// Returns a one-line promo for another app. Spanish with "com.coloring.horse" gives "Caballos:
	/// Nuestra app para colorear gratis.", and English gives "Our free horses coloring game.".
	/// Before any Awake the halves are null and the table is empty, so the result is a single
	/// space.
	/// </summary>
	public static string GetOtherAppPromoText(string packageName) {			
		if(OtherAppTitles.ContainsKey(packageName)) {
			// A null first half does not equal string.Empty, so before loading the code never
			// takes this branch.
			if(firstPartOffPromoText == string.Empty) {
				return OtherAppTitles[packageName] + " " + lastPartOffPromoText;
			} else {
				return firstPartOffPromoText + " " + OtherAppTitles[packageName] + " " + lastPartOffPromoText;
			}
		} else {
			// For an unknown package only the halves are joined, with a space added only when the
			// first half is non-empty. English gives "Our free coloring game." and Spanish gives
			// "Nuestra app para colorear gratis.".
			string firstPart = firstPartOffPromoText;
			if(firstPart != string.Empty) {
				firstPart += " ";
			}
			return firstPart + lastPartOffPromoText;
		}		
	}
}
