/*
 * Maps a two-letter country code to a language and swaps an English interface string for a stored
 * translation in that language. Translate checks the code with IsInCountryList, then parses it
 * into Country. It reads _languages to get a Language, then reads that language's table in
 * _translations, which is keyed by the exact English text. When any step finds nothing (an unknown
 * code, an English-speaking country, or English text with no entry), the input text is returned
 * unchanged. Both dictionaries are built by static initializers before first use, and no code in
 * the class changes them afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// The Simple Localization helper class allows us to detect which Country-based Language we should show the user.
/// It allows us to show alternatives if the text is not the original English text based with a simple TEXT-based dictionary.
///
/// In essence, we can take ANY text that originated as English-based and "translate it" if such a translation is defined.
/// </summary>
public static class SimpleLocalization {
    /// <summary>
    /// Member names are the codes callers must pass, and they follow ISO 3166-1 alpha-2, which is
    /// why the UK is GB. IsInCountryList compares the input against these names exactly and
    /// case-sensitively, so "GB" is accepted but "gb" or "UK" is not. Every member has an entry in
    /// _languages, so Translate can index that dictionary directly. A member added here without a
    /// matching _languages entry would make Translate throw KeyNotFoundException for that code.
    /// </summary>
    private enum Country {
        /// <summary>
        /// Shares the German table with DE, so Translate("NO", "AT") returns "NEIN".
        /// </summary>
        AT, // AUSTRIA --> German
        /// <summary>
        /// Shares the Dutch table with NL, so Translate("Back", "BE") returns "Terug".
        /// </summary>
        BE, // BELGIUM --> Dutch
        /// <summary>
        /// Mapped to Bulgarian in _languages, so Translate("YES", "BG") returns "ДА".
        /// </summary>
        BG, // BULGARIA
        /// <summary>
        /// Mapped to Croatian, so Translate("More Info", "HR") returns "Više informacija".
        /// </summary>
        HR, // CROATIA
        /// <summary>
        /// Mapped to Greek, so it shares one table with GR; Translate("YES", "CY") returns "ΝΑΙ".
        /// </summary>
        CY, // CYPRUS
        /// <summary>
        /// Mapped to Czech, so Translate("YES", "CZ") returns "ANO".
        /// </summary>
        CZ, // CZECH REPUBLIC
        /// <summary>
        /// Because this maps to English, Translate returns at the English check without touching
        /// _translations. Translate("YES", "DK") returns "YES".
        /// </summary>
        DK, // DENMARK --> English
        /// <summary>
        /// Mapped to Estonian, so Translate("NO", "EE") returns "EI".
        /// </summary>
        EE, // ESTONIA
        /// <summary>
        /// Mapped to Finnish, so Translate("YES", "FI") returns "JOO".
        /// </summary>
        FI, // FINLAND
        /// <summary>
        /// Mapped to French, a table also used by LU, so Translate("YES", "FR") returns "OUI".
        /// </summary>
        FR, // FRANCE
        /// <summary>
        /// Mapped to German, the same table as AT, so both codes always produce identical output
        /// for the same text.
        /// </summary>
        DE, // GERMANY
        /// <summary>
        /// Mapped to Greek, the same table as CY, so both codes always produce identical output for
        /// the same text.
        /// </summary>
        GR, // GREECE
        /// <summary>
        /// Mapped to Hungarian, so Translate("YES", "HU") returns "IGEN".
        /// </summary>
        HU, // HUNGARY
        /// <summary>
        /// English target, so the text comes back unchanged at the English check, as it does for
        /// DK, MT and GB.
        /// </summary>
        IE, // IRELAND
        /// <summary>
        /// Mapped to Italian. For "NO" the stored value equals the key, so Translate("NO", "IT")
        /// returns "NO" even though the lookup succeeded.
        /// </summary>
        IT, // ITALY
        /// <summary>
        /// Mapped to Latvian, so Translate("YES", "LV") returns "JĀ".
        /// </summary>
        LV, // LATVIA
        /// <summary>
        /// Mapped to Lithuanian, so Translate("NO", "LT") returns "NE".
        /// </summary>
        LT, // LITHUANIA
        /// <summary>
        /// _languages sends this code to French, not German, so Translate("NO", "LU") returns
        /// "NON", the same as for FR.
        /// </summary>
        LU, // LUXEMBOURG
        /// <summary>
        /// English target, so the text is returned without a table lookup; Translate("Back", "MT")
        /// returns "Back".
        /// </summary>
        MT, // MALTA
        /// <summary>
        /// Mapped to Dutch, the table shared with BE, so Translate("YES", "NL") returns "JA".
        /// </summary>
        NL, // NETHERLANDS
        /// <summary>
        /// Mapped to Polish, so Translate("NO", "PL") returns "NIE".
        /// </summary>
        PL, // POLAND
        /// <summary>
        /// Mapped to Portuguese, so Translate("YES", "PT") returns "SIM".
        /// </summary>
        PT, // PORTUGAL
        /// <summary>
        /// Mapped to Romanian, so Translate("NO", "RO") returns "NU".
        /// </summary>
        RO, // ROMANIA
        /// <summary>
        /// Mapped to Slovak, so Translate("YES", "SK") returns "ÁNO", and "NO" maps to the
        /// identical string "NO".
        /// </summary>
        SK, // SLOVAKIA
        /// <summary>
        /// SI maps to Slovenian, not Swedish (that is SE), so Translate("YES", "SI") returns "DA".
        /// </summary>
        SI, // SLOVENIA
        /// <summary>
        /// Mapped to Spanish, so Translate("YES", "ES") returns "SÍ".
        /// </summary>
        ES, // SPAIN
        /// <summary>
        /// Mapped to Swedish, so Translate("NO", "SE") returns "NEJ".
        /// </summary>
        SE, // SWEDEN
        /// <summary>
        /// English target, reached only by the exact code "GB". "UK" and "gb" fail IsInCountryList,
        /// so they also return the text unchanged, but by the earlier path.
        /// </summary>
        GB  // UK
    }

    /// <summary>
    /// Links the two dictionaries: _languages produces a value of this enum, and _translations uses
    /// the same value as its key. English is the one value that appears as a target in _languages
    /// yet has no table in _translations. For that reason Translate must return before the table
    /// lookup whenever the target is English.
    /// </summary>
    private enum Language {
        /// <summary>
        /// Every value except English is a key in _translations, so once English is filtered out, a
        /// language reached through _languages always finds its table. Several values serve more
        /// than one country: German (AT, DE), Dutch (BE, NL), Greek (CY, GR), French (FR, LU) and
        /// English (DK, IE, MT, GB).
        /// </summary>
        Dutch, Bulgarian, Croatian, Greek, Czech, Estonian, Finnish, French, German, Hungarian, English, Italian, Latvian, Lithuanian, Polish, Portuguese, Romanian, Slovak, Slovenian, Spanish, Swedish
    }

    // Belgium is Dutch
    static Dictionary<Country, Language> _languages = new Dictionary <Country, Language>() {
        { Country.AT, Language.German },
        { Country.BE, Language.Dutch },
        { Country.BG, Language.Bulgarian },
        { Country.HR, Language.Croatian },
        { Country.CY, Language.Greek },
        { Country.CZ, Language.Czech },
        { Country.DK, Language.English },
        { Country.EE, Language.Estonian },
        { Country.FI, Language.Finnish },
        { Country.FR, Language.French },
        { Country.DE, Language.German },
        { Country.GR, Language.Greek },
        { Country.HU, Language.Hungarian },
        { Country.IE, Language.English },
        { Country.IT, Language.Italian },
        { Country.LV, Language.Latvian },
        { Country.LT, Language.Lithuanian },
        { Country.LU, Language.French },
        { Country.MT, Language.English },
        { Country.NL, Language.Dutch },
        { Country.PL, Language.Polish },
        { Country.PT, Language.Portuguese },
        { Country.RO, Language.Romanian },
        { Country.SK, Language.Slovak },
        { Country.SI, Language.Slovenian },
        { Country.ES, Language.Spanish },
        { Country.SE, Language.Swedish },
        { Country.GB, Language.English }
    };

    /// <summary>
    /// Lookup a country code and see if it's in the list of supported countries
    /// </summary>
    /// <param name="countryCode"></param>
    /// <returns></returns>
    public static bool IsInCountryList(string countryCode) {
        // With a string argument, Enum.IsDefined matches member names exactly and
        // case-sensitively. "FR" returns true, while "fr" and "France" return false. A numeric
        // string such as "9" also returns false, even though 9 is FR's underlying value, because
        // only names are compared. Translate relies on this result to keep Enum.Parse from
        // throwing ArgumentException on a name it cannot match.
        return Enum.IsDefined(typeof(Country), countryCode);
    }

    /// <summary>
    /// Access the dictionary of Country Code-to-Language Strings
    /// </summary>
    static Dictionary<Language, Dictionary<string, string>> _translations = new Dictionary<Language, Dictionary<string, string>>() {

        // NETHERLANDS / BELGIUM = Dutch: 

        {

            Language.Dutch,

            new Dictionary<string, string>() { 

                {"Welcome to Tricks", "Welkom bij Tricks"},

                {"To comply with new privacy laws, we need to ask you the following questions.", "Om aan nieuwe privacywetgeving te voldoen, moeten we u de volgende vragen stellen."},

                {"Are you over 16 years old?", "Ben je ouder dan 16 jaar?"},

                {"YES", "JA"},

                {"NO", "NEE"},

                {"More Info", "Meer informatie"},

                {"Age Verification", "Leeftijds verificatie"},

                {"You have selected that you are under the age of 16 years old. You can continue to play Tricks; but we will not collect your personal data.", "U hebt gekozen dat u jonger bent dan 16 jaar. Je kunt Tricks blijven spelen; maar we zullen uw persoonlijke gegevens niet verzamelen."},

                {"I UNDERSTAND", "Ik begrijp het."},

                {"Back", "Terug"},

                {"Your Privacy Rights", "Uw privacyrechten"},

                {"Tricks is supported by advertisments. We can show you more relevant and meaningful advertisments if you allow us to use and share your device data with our following, trusted partners: AppLovin, Admob and Tenjin.", "Tricks wordt ondersteund door advertenties. We kunnen u relevantere en zinvollere advertenties laten zien als u ons toestaat uw apparaatgegevens te gebruiken en te delen met onze volgende, vertrouwde partners: AppLovin, Admob en Tenjin."},

                {"May we use and share your device data when we show adverts?", "Mogen we uw apparaatgegevens gebruiken en delen wanneer we advertenties vertonen?"},

                {"You can adjust your preferences at any time via the settings menu and tapping on Privacy Settings.", "U kunt uw voorkeuren op elk moment aanpassen via het instellingenmenu en tikken op Privacy-instellingen."}
            }
        },

        // BULGARIA

        {
            Language.Bulgarian,

            new Dictionary<string, string>() {

                {"Welcome to Tricks", "Добре дошли в Tricks"},

                {"To comply with new privacy laws, we need to ask you the following questions.", "За да спазвате новите закони за поверителност, трябва да ви зададем следните въпроси."},

                {"Are you over 16 years old?", "Имате ли над 16 години?"},

                {"YES", "ДА"},

                {"NO", "НЕ"},

                {"More Info", "Повече информация"},

                {"Age Verification", "Проверка на възрастта"},

                {"You have selected that you are under the age of 16 years old. You can continue to play Tricks; but we will not collect your personal data.", "Избрали сте, че сте на възраст под 16 години. Можете да продължите да играете Tricks; но няма да събираме вашите лични данни."},

                {"I UNDERSTAND", "Разбирам."},

                {"Back", "ОБРАТНО"},

                {"Your Privacy Rights", "Вашите права за поверителност"},

                {"Tricks is supported by advertisments. We can show you more relevant and meaningful advertisments if you allow us to use and share your device data with our following, trusted partners: AppLovin, Admob and Tenjin.", "Tricks се поддържа от реклами. Можем да ви покажем по-подходящи и значими реклами, ако ни позволите да използваме и да споделяме данните за устройството си с нашите следните доверени партньори: AppLovin, Admob и Tenjin."},

                {"May we use and share your device data when we show adverts?", "Могат ли да използваме и да споделяме данните на устройството си, когато показваме реклами?"},

                {"You can adjust your preferences at any time via the settings menu and tapping on Privacy Settings.", "Можете да коригирате предпочитанията си по всяко време чрез менюто с настройки и да докоснете Настройки за поверителност."}
            }
        },

        {
            Language.Croatian,

            new Dictionary<string, string>() {

                {"Welcome to Tricks", "Dobrodošli u Tricks"},

                {"To comply with new privacy laws, we need to ask you the following questions.", "Kako bismo udovoljili novim zakonima o privatnosti, moramo vas postaviti na sljedeća pitanja."},

                {"Are you over 16 years old?", "Jesi li preko 16 godina?"},

                {"YES", "DA"},

                {"NO", "NE"},

                {"More Info", "Više informacija"},

                {"Age Verification", "Dobna potvrda"},

                {"You have selected that you are under the age of 16 years old. You can continue to play Tricks; but we will not collect your personal data.", "Odabrali ste da ste mlađi od 16 godina. Možete nastaviti igrati Tricks; ali nećemo prikupljati vaše osobne podatke."},

                {"I UNDERSTAND", "Razumijem."},

                {"Back", "LEĐA"},

                {"Your Privacy Rights", "Vaša prava na privatnost"},

                {"Tricks is supported by advertisments. We can show you more relevant and meaningful advertisments if you allow us to use and share your device data with our following, trusted partners: AppLovin, Admob and Tenjin.", "Tricks podržava oglase. Možemo vam pokazati relevantnije i smislene oglase ako nam dopustite da upotrebljavamo i dijelimo podatke o uređaju sa sljedećim, pouzdanim partnerima: AppLovin, Admob i Tenjin."},

                {"May we use and share your device data when we show adverts?", "Želimo li upotrebljavati i dijeliti podatke vašeg uređaja kada prikazujemo oglase?"},

                {"You can adjust your preferences at any time via the settings menu and tapping on Privacy Settings.", "Postavke možete prilagoditi u bilo kojem trenutku putem izbornika postavki i pritiskom na Postavke privatnosti."}
            }
        },

        {
            Language.Greek,

            new Dictionary<string, string>() {

                {"Welcome to Tricks", "Καλώς ήλθατε στο Tricks"},

                {"To comply with new privacy laws, we need to ask you the following questions.", "Για να συμμορφωθούμε με τους νέους νόμους περί ιδιωτικότητας, πρέπει να σας υποβάλουμε τις ακόλουθες ερωτήσεις."},

                {"Are you over 16 years old?", "Είστε πάνω από 16 χρονών;"},

                {"YES", "ΝΑΙ"},

                {"NO", "ΟΧΙ"},

                {"More Info", "Περισσότερες πληροφορίες"},

                {"Age Verification", "Επαλήθευση ηλικίας"},

                {"You have selected that you are under the age of 16 years old. You can continue to play Tricks; but we will not collect your personal data.", "Έχετε επιλέξει ότι είστε κάτω από την ηλικία των 16 ετών. Μπορείτε να συνεχίσετε να παίζετε το Tricks. αλλά δεν θα συλλέξουμε τα προσωπικά σας δεδομένα."},

                {"I UNDERSTAND", "Καταλαβαίνω."},

                {"Back", "ΠΙΣΩ"},

                {"Your Privacy Rights", "Δικαιώματα απορρήτου"},

                {"Tricks is supported by advertisments. We can show you more relevant and meaningful advertisments if you allow us to use and share your device data with our following, trusted partners: AppLovin, Admob and Tenjin.", "Το Tricks υποστηρίζεται από διαφημίσεις. Μπορούμε να σας δείξουμε πιο σχετικές και σημαντικές διαφημίσεις εάν μας επιτρέψετε να χρησιμοποιήσουμε και να μοιραστούμε τα δεδομένα της συσκευής σας με τους παρακάτω αξιόπιστους συνεργάτες: AppLovin, Admob και Tenjin."},

                {"May we use and share your device data when we show adverts?", "Μπορούμε να χρησιμοποιήσουμε και να μοιραστούμε τα δεδομένα της συσκευής σας όταν προβάλλουμε διαφημίσεις;"},

                {"You can adjust your preferences at any time via the settings menu and tapping on Privacy Settings.", "Μπορείτε να προσαρμόσετε τις προτιμήσεις σας οποιαδήποτε στιγμή μέσω του μενού ρυθμίσεων και πατώντας στην επιλογή Ρυθμίσεις απορρήτου."}
            }
        },

        {
            Language.Czech,

            new Dictionary<string, string>() {

                {"Welcome to Tricks", "Vítejte na Tricks"},

                {"To comply with new privacy laws, we need to ask you the following questions.", "Chcete-li dodržovat nové zákony o ochraně osobních údajů, musíme vám položit následující otázky."},

                {"Are you over 16 years old?", "Jste přes 16 let?"},

                {"YES", "ANO"},

                {"NO", "NE"},

                {"More Info", "Více informací"},

                {"Age Verification", "Ověření věku"},

                {"You have selected that you are under the age of 16 years old. You can continue to play Tricks; but we will not collect your personal data.", "Vybrali jste, že jste mladší 16 let. Můžete pokračovat ve hře Tricks; ale vaše osobní údaje nebudeme shromažďovat."},

                {"I UNDERSTAND", "Chápu."},

                {"Back", "ZADNÍ"},

                {"Your Privacy Rights", "Vaše práva k ochraně soukromí"},

                {"Tricks is supported by advertisments. We can show you more relevant and meaningful advertisments if you allow us to use and share your device data with our following, trusted partners: AppLovin, Admob and Tenjin.", "Tricks je podporováno reklamami. Můžeme vám ukázat relevantnější a smysluplnější reklamy, pokud nám umožníte používat a sdílet údaje o vašem zařízení s našimi následujícími důvěryhodnými partnery: AppLovin, Admob a Tenjin."},

                {"May we use and share your device data when we show adverts?", "Můžeme při zobrazování reklam používat a sdílet údaje o vašem zařízení?"},

                {"You can adjust your preferences at any time via the settings menu and tapping on Privacy Settings.", "Předvolby můžete kdykoli upravit pomocí nabídky nastavení a klepnutím na Nastavení ochrany osobních údajů."}
            }
        },

        {
            Language.Estonian,

            new Dictionary<string, string>() {

                {"Welcome to Tricks", "Tere tulemast Tricks!"},

                {"To comply with new privacy laws, we need to ask you the following questions.", "Uute eraelu puutumatuse seaduste täitmiseks peame küsima järgmisi küsimusi."},

                {"Are you over 16 years old?", "Kas olete üle 16-aastane?"},

                {"YES", "JAH"},

                {"NO", "EI"},

                {"More Info", "Rohkem infot"},

                {"Age Verification", "Vanuse kinnitamine"},

                {"You have selected that you are under the age of 16 years old. You can continue to play Tricks; but we will not collect your personal data.", "Olete valinud, et olete alla 16-aastane. Võite jätkata Tricks mängimist; kuid me ei kogu teie isikuandmeid."},

                {"I UNDERSTAND", "Ma saan aru."},

                {"Back", "TAGASI"},

                {"Your Privacy Rights", "Teie privaatsusõigused"},

                {"Tricks is supported by advertisments. We can show you more relevant and meaningful advertisments if you allow us to use and share your device data with our following, trusted partners: AppLovin, Admob and Tenjin.", "Tricks toetab reklaame. Me võime näidata teile asjakohasemaid ja tähendusrikkamaid reklaame, kui lubate meil kasutada ja jagada teie seadmeandmeid meie järgmiste usaldusväärsete partneritega: AppLovin, Admob ja Tenjin."},

                {"May we use and share your device data when we show adverts?", "Kas me kasutame ja jagame teie seadmeandmeid reklaamide esitamisel?"},

                {"You can adjust your preferences at any time via the settings menu and tapping on Privacy Settings.", "Saate kohandada oma eelistusi igal ajal seadistusmenüü kaudu ja koputades Privaatsusseaded."}
            }
        },

        {
            Language.Finnish,

            new Dictionary<string, string>() {

                {"Welcome to Tricks", "Tervetuloa Tricksyn"},

                {"To comply with new privacy laws, we need to ask you the following questions.", "Uusien tietosuojalaitosten noudattamiseksi meidän on kysyttävä seuraavilta kysymyksiltä."},

                {"Are you over 16 years old?", "Oletko yli 16-vuotias?"},

                {"YES", "JOO"},

                {"NO", "EI"},

                {"More Info", "Lisätietoja"},

                {"Age Verification", "Ikävarmennus"},

                {"You have selected that you are under the age of 16 years old. You can continue to play Tricks; but we will not collect your personal data.", "Olet valinnut, että olet alle 16-vuotias. Voit jatkaa Tricksn pelaamista; mutta emme kerää henkilötietoja."},

                {"I UNDERSTAND", "Ymmärrän."},

                {"Back", "TAKAISIN"},

                {"Your Privacy Rights", "Sinun yksityisyytesi oikeudet"},

                {"Tricks is supported by advertisments. We can show you more relevant and meaningful advertisments if you allow us to use and share your device data with our following, trusted partners: AppLovin, Admob and Tenjin.", "Tricks tukee mainoksia. Voimme näyttää sinulle parempia ja merkityksellisimpiä mainoksia, jos sallit käyttää ja jakaa laitteen tietoja seuraavien luotettujen kumppaneiden kanssa: AppLovin, Admob ja Tenjin."},

                {"May we use and share your device data when we show adverts?", "Voimmeko käyttää ja jakaa laitteesi tietoja näytettäessä mainoksia?"},

                {"You can adjust your preferences at any time via the settings menu and tapping on Privacy Settings.", "Voit muuttaa asetuksiasi milloin tahansa asetusten valikosta ja napauttamalla Yksityisyysasetukset."}
            }
        },

        {
            Language.French,

            new Dictionary<string, string>() {

                {"Welcome to Tricks", "Bienvenue à Tricks"},

                {"To comply with new privacy laws, we need to ask you the following questions.", "Pour se conformer aux nouvelles lois sur la confidentialité, nous devons vous poser les questions suivantes."},

                {"Are you over 16 years old?", "Avez-vous plus de 16 ans?"},

                {"YES", "OUI"},

                {"NO", "NON"},

                {"More Info", "Plus d'informations"},

                {"Age Verification", "verification de l'AGE"},

                {"You have selected that you are under the age of 16 years old. You can continue to play Tricks; but we will not collect your personal data.", "Vous avez sélectionné que vous avez moins de 16 ans. Vous pouvez continuer à jouer à Tricks; mais nous ne collecterons pas vos données personnelles."},

                {"I UNDERSTAND", "Je comprends."},

                {"Back", "ARRIÈRE"},

                {"Your Privacy Rights", "Vos droits de confidentialité"},

                {"Tricks is supported by advertisments. We can show you more relevant and meaningful advertisments if you allow us to use and share your device data with our following, trusted partners: AppLovin, Admob and Tenjin.", "Tricks est soutenu par des publicités. Nous pouvons vous montrer des publicités plus pertinentes et significatives si vous nous autorisez à utiliser et à partager les données de votre appareil avec nos partenaires de confiance suivants: AppLovin, Admob et Tenjin."},

                {"May we use and share your device data when we show adverts?", "Pouvons-nous utiliser et partager les données de votre appareil lorsque nous diffusons des publicités?"},

                {"You can adjust your preferences at any time via the settings menu and tapping on Privacy Settings.", "Vous pouvez ajuster vos préférences à tout moment via le menu des paramètres et en appuyant sur Paramètres de confidentialité."}
            }
        },

        {
            Language.German,

            new Dictionary<string, string>() {

                {"Welcome to Tricks", "Willkommen bei Tricks"},

                {"To comply with new privacy laws, we need to ask you the following questions.", "Um den neuen Datenschutzgesetzen zu entsprechen, müssen wir Ihnen die folgenden Fragen stellen."},

                {"Are you over 16 years old?", "Bist du über 16 Jahre alt?"},

                {"YES", "JA"},

                {"NO", "NEIN"},

                {"More Info", "Mehr Info"},

                {"Age Verification", "Altersverifikation"},

                {"You have selected that you are under the age of 16 years old. You can continue to play Tricks; but we will not collect your personal data.", "Sie haben ausgewählt, dass Sie unter 16 Jahre alt sind. Sie können weiterhin Tricks spielen; aber wir werden Ihre persönlichen Daten nicht sammeln."},

                {"I UNDERSTAND", "Ich verstehe."},

                {"Back", "ZURÜCK"},

                {"Your Privacy Rights", "Ihre Datenschutzrechte"},

                {"Tricks is supported by advertisments. We can show you more relevant and meaningful advertisments if you allow us to use and share your device data with our following, trusted partners: AppLovin, Admob and Tenjin.", "Tricks wird von Werbung unterstützt. Wir können Ihnen relevantere und aussagekräftigere Werbung zeigen, wenn Sie uns erlauben, Ihre Gerätedaten mit unseren folgenden, vertrauenswürdigen Partnern zu verwenden und zu teilen: AppLovin, Admob und Tenjin."},

                {"May we use and share your device data when we show adverts?", "Dürfen wir Ihre Gerätedaten verwenden und teilen, wenn wir Werbung zeigen?"},

                {"You can adjust your preferences at any time via the settings menu and tapping on Privacy Settings.", "Sie können Ihre Einstellungen jederzeit über das Einstellungsmenü ändern und auf Datenschutzeinstellungen tippen."}
            }
        },

        {
            Language.Hungarian,

            new Dictionary<string, string>() {

                {"Welcome to Tricks", "Üdvözöljük a Tricks-ban"},

                {"To comply with new privacy laws, we need to ask you the following questions.", "Az új adatvédelmi törvényeknek való megfelelés érdekében a következő kérdéseket kell feltennünk."},

                {"Are you over 16 years old?", "16 éves vagy?"},

                {"YES", "IGEN"},

                {"NO", "NEM"},

                {"More Info", "Több információ"},

                {"Age Verification", "Korigazolás"},

                {"You have selected that you are under the age of 16 years old. You can continue to play Tricks; but we will not collect your personal data.", "Kiválasztottad, hogy 16 évesnél fiatalabb vagy. Folytathatja a Tricks lejátszását; de nem fogjuk összegyűjteni személyes adatait."},

                {"I UNDERSTAND", "Megértem."},

                {"Back", "HÁT"},

                {"Your Privacy Rights", "Adatvédelmi jogai"},

                {"Tricks is supported by advertisments. We can show you more relevant and meaningful advertisments if you allow us to use and share your device data with our following, trusted partners: AppLovin, Admob and Tenjin.", "A Tricks hirdetései támogatják. Megmutathatunk relevánsabb és érthetőbb hirdetéseket, ha engedélyezi számunkra, hogy az eszközadatokat felhasználjuk és osszuk meg az alábbi, megbízható partnereinkkel: AppLovin, Admob és Tenjin."},

                {"May we use and share your device data when we show adverts?", "Használhatjuk és osszuk meg eszközadatait, amikor hirdetéseket jelenítünk meg?"},

                {"You can adjust your preferences at any time via the settings menu and tapping on Privacy Settings.", "A beállításokat bármikor módosíthatja a beállítások menüben, és megérintheti az Adatvédelmi beállításokat."}
            }
        },


        {
            Language.Italian,

            new Dictionary<string, string>() {

                {"Welcome to Tricks", "Benvenuto in Tricks"},

                {"To comply with new privacy laws, we need to ask you the following questions.", "Per rispettare le nuove leggi sulla privacy, dobbiamo porvi le seguenti domande."},

                {"Are you over 16 years old?", "Hai più di 16 anni?"},

                {"YES", "SÌ"},

                {"NO", "NO"},

                {"More Info", "Ulteriori informazioni"},

                {"Age Verification", "Verifica dell'età"},

                {"You have selected that you are under the age of 16 years old. You can continue to play Tricks; but we will not collect your personal data.", "Hai selezionato di avere meno di 16 anni. Puoi continuare a giocare a Tricks; ma non raccoglieremo i tuoi dati personali."},

                {"I UNDERSTAND", "Capisco."},

                {"Back", "INDIETRO"},

                {"Your Privacy Rights", "I tuoi diritti sulla privacy"},

                {"Tricks is supported by advertisments. We can show you more relevant and meaningful advertisments if you allow us to use and share your device data with our following, trusted partners: AppLovin, Admob and Tenjin.", "Tricks è supportato da pubblicità. Siamo in grado di mostrarti annunci più pertinenti e significativi se ci permetti di utilizzare e condividere i dati del tuo dispositivo con i nostri seguenti partner di fiducia: AppLovin, Admob e Tenjin."},

                {"May we use and share your device data when we show adverts?", "Possiamo utilizzare e condividere i dati del dispositivo quando mostriamo annunci pubblicitari?"},

                {"You can adjust your preferences at any time via the settings menu and tapping on Privacy Settings.", "Puoi modificare le tue preferenze in qualsiasi momento tramite il menu delle impostazioni e toccando Impostazioni privacy."}
            }
        },

        {
            Language.Latvian,

            new Dictionary<string, string>() {

                {"Welcome to Tricks", "Laipni lūdzam Tricks!"},

                {"To comply with new privacy laws, we need to ask you the following questions.", "Lai izpildītu jaunos likumus par privātumu, mums ir jālūdz jums šādi jautājumi."},

                {"Are you over 16 years old?", "Vai jums ir vairāk par 16 gadiem?"},

                {"YES", "JĀ"},

                {"NO", "NĒ"},

                {"More Info", "Vairāk informācijas"},

                {"Age Verification", "Vecuma verifikācija"},

                {"You have selected that you are under the age of 16 years old. You can continue to play Tricks; but we will not collect your personal data.", "Jūs esat izvēlējies, ka esat jaunāks par 16 gadiem. Jūs varat turpināt spēlēt Tricks; bet mēs neiekasēsim jūsu personas datus."},

                {"I UNDERSTAND", "Es saprotu."},

                {"Back", "ATPAKAĻ"},

                {"Your Privacy Rights", "Jūsu privātuma tiesības"},

                {"Tricks is supported by advertisments. We can show you more relevant and meaningful advertisments if you allow us to use and share your device data with our following, trusted partners: AppLovin, Admob and Tenjin.", "Tricks atbalsta reklāmas. Mēs varam rādīt jums piemērotākas un jēgpilnākas reklāmas, ja atļaujat mums izmantot un koplietot jūsu ierīces datus ar mūsu šādiem uzticamiem partneriem: AppLovin, Admob un Tenjin."},

                {"May we use and share your device data when we show adverts?", "Vai mēs varam izmantot un kopīgot jūsu ierīces datus, kad mēs rādām reklāmas?"},

                {"You can adjust your preferences at any time via the settings menu and tapping on Privacy Settings.", "Jūs varat pielāgot savas preferences jebkurā laikā, izmantojot iestatījumu izvēlni un pieskaroties privātuma iestatījumiem."}
            }
        },

        {
            Language.Lithuanian,

            new Dictionary<string, string>() {

                {"Welcome to Tricks", "Sveiki atvykę į Tricks"},

                {"To comply with new privacy laws, we need to ask you the following questions.", "Kad galėtumėte laikytis naujų privatumo įstatymų, turime užduoti jums šiuos klausimus."},

                {"Are you over 16 years old?", "Ar esate vyresnis nei 16 metų?"},

                {"YES", "TAIP"},

                {"NO", "NE"},

                {"More Info", "Daugiau informacijos"},

                {"Age Verification", "Amžiaus patvirtinimas"},

                {"You have selected that you are under the age of 16 years old. You can continue to play Tricks; but we will not collect your personal data.", "Jūs pasirinkote, kad esate jaunesnis nei 16 metų. Galite toliau žaisti 'Tricks'; bet mes neimkite jūsų asmeninių duomenų."},

                {"I UNDERSTAND", "Aš suprantu."},

                {"Back", "BACK"},

                {"Your Privacy Rights", "Jūsų privatumo teisės"},

                {"Tricks is supported by advertisments. We can show you more relevant and meaningful advertisments if you allow us to use and share your device data with our following, trusted partners: AppLovin, Admob and Tenjin.", "Tricks palaiko reklama. Mes galime parodyti jums aktualesnius ir prasmingus skelbimus, jei leisite mums naudoti ir bendrinti savo įrenginio duomenis su mūsų patikimais partneriais: 'AppLovin', 'Admob' ir 'Tenjin'."},

                {"May we use and share your device data when we show adverts?", "Ar mes galime naudoti ir bendrinti jūsų įrenginio duomenis, kai mes rodome reklamas?"},

                {"You can adjust your preferences at any time via the settings menu and tapping on Privacy Settings.", "Savo parinktis galite bet kada keisti nustatymų meniu ir paliesti Privatumo nustatymus."}
            }
        },

        {
            Language.Polish,

            new Dictionary<string, string>() {

                {"Welcome to Tricks", "Witamy w Tricks"},

                {"To comply with new privacy laws, we need to ask you the following questions.", "Aby zachować zgodność z nowymi przepisami dotyczącymi prywatności, musimy zadać Ci następujące pytania."},

                {"Are you over 16 years old?", "Czy masz ukończone 16 lat?"},

                {"YES", "TAK"},

                {"NO", "NIE"},

                {"More Info", "Więcej informacji"},

                {"Age Verification", "Weryfikacja wieku"},

                {"You have selected that you are under the age of 16 years old. You can continue to play Tricks; but we will not collect your personal data.", "Wybrałeś, że masz mniej niż 16 lat. Możesz dalej grać w Tricks; ale nie będziemy zbierać Twoich danych osobowych."},

                {"I UNDERSTAND", "Rozumiem."},

                {"Back", "PLECY"},

                {"Your Privacy Rights", "Twoje prawa do prywatności"},

                {"Tricks is supported by advertisments. We can show you more relevant and meaningful advertisments if you allow us to use and share your device data with our following, trusted partners: AppLovin, Admob and Tenjin.", "Tricks jest wspierany przez reklamy. Możemy pokazać Ci bardziej odpowiednie i znaczące reklamy, jeśli pozwolisz nam używać i udostępniać dane Twojego urządzenia naszym następującym zaufanym partnerom: AppLovin, AdMob i Tenjin."},

                {"May we use and share your device data when we show adverts?", "Czy możemy używać i udostępniać dane urządzenia podczas wyświetlania reklam?"},

                {"You can adjust your preferences at any time via the settings menu and tapping on Privacy Settings.", "Możesz dostosować swoje preferencje w dowolnym momencie za pomocą menu ustawień i dotykając Ustawienia prywatności."}
            }
        },

        {
            Language.Portuguese,

            new Dictionary<string, string>() {

                {"Welcome to Tricks", "Bem-vindo ao Tricks"},

                {"To comply with new privacy laws, we need to ask you the following questions.", "Para cumprir as novas leis de privacidade, precisamos fazer as seguintes perguntas."},

                {"Are you over 16 years old?", "Você tem mais de 16 anos?"},

                {"YES", "SIM"},

                {"NO", "NÃO"},

                {"More Info", "Mais informações"},

                {"Age Verification", "verificação de idade"},

                {"You have selected that you are under the age of 16 years old. You can continue to play Tricks; but we will not collect your personal data.", "Você selecionou que tem menos de 16 anos de idade. Você pode continuar jogando Tricks; mas não coletaremos seus dados pessoais."},

                {"I UNDERSTAND", "Compreendo."},

                {"Back", "COSTAS"},

                {"Your Privacy Rights", "Seus direitos de privacidade"},

                {"Tricks is supported by advertisments. We can show you more relevant and meaningful advertisments if you allow us to use and share your device data with our following, trusted partners: AppLovin, Admob and Tenjin.", "Tricks é suportado por anúncios. Podemos mostrar-lhe anúncios mais relevantes e significativos se nos permitir utilizar e partilhar os dados do seu dispositivo com os nossos parceiros de confiança a seguir: AppLovin, Admob e Tenjin."},

                {"May we use and share your device data when we show adverts?", "Podemos usar e compartilhar seus dados do dispositivo quando exibimos anúncios?"},

                {"You can adjust your preferences at any time via the settings menu and tapping on Privacy Settings.", "Você pode ajustar suas preferências a qualquer momento através do menu de configurações e tocando em Configurações de privacidade."}
            }
        },

        {
            Language.Romanian,

            new Dictionary<string, string>() {

                {"Welcome to Tricks", "Bine ați venit la Tricks"},

                {"To comply with new privacy laws, we need to ask you the following questions.", "Pentru a respecta noile legi privind confidențialitatea, trebuie să vă punem următoarele întrebări."},

                {"Are you over 16 years old?", "Sunteți peste 16 ani?"},

                {"YES", "DA"},

                {"NO", "NU"},

                {"More Info", "Mai multe informatii"},

                {"Age Verification", "verificarea vârstei"},

                {"You have selected that you are under the age of 16 years old. You can continue to play Tricks; but we will not collect your personal data.", "Ați selectat că sunteți sub vârsta de 16 ani. Puteți continua să jucați Tricks; dar nu vă vom colecta datele personale."},

                {"I UNDERSTAND", "Inteleg."},

                {"Back", "ÎNAPOI"},

                {"Your Privacy Rights", "Drepturile dvs. de confidențialitate"},

                {"Tricks is supported by advertisments. We can show you more relevant and meaningful advertisments if you allow us to use and share your device data with our following, trusted partners: AppLovin, Admob and Tenjin.", "Tricks este susținută de anunțuri. Vă putem afișa reclame mai relevante și mai relevante dacă ne permiteți să utilizați și să permiteți accesul la datele dispozitivului dvs. cu următorii parteneri de încredere: AppLovin, Admob și Tenjin."},

                {"May we use and share your device data when we show adverts?", "Putem să folosim și să împărtășim datele dispozitivului când afișăm anunțuri?"},

                {"You can adjust your preferences at any time via the settings menu and tapping on Privacy Settings.", "Puteți să vă ajustați preferințele în orice moment prin meniul de setări și prin atingerea setărilor de confidențialitate."}
            }
        },

        {
            Language.Slovak,

            new Dictionary<string, string>() {

                {"Welcome to Tricks", "Vitajte na Tricks"},

                {"To comply with new privacy laws, we need to ask you the following questions.", "Aby sme dodržiavali nové zákony o ochrane osobných údajov, musíme sa vás opýtať na nasledujúce otázky."},

                {"Are you over 16 years old?", "Ste viac ako 16 rokov?"},

                {"YES", "ÁNO"},

                {"NO", "NO"},

                {"More Info", "Viac informácií"},

                {"Age Verification", "Overenie veku"},

                {"You have selected that you are under the age of 16 years old. You can continue to play Tricks; but we will not collect your personal data.", "Vybrali ste, že ste mladší ako 16 rokov. Môžete pokračovať v hraní Tricks; ale vaše osobné údaje nebudeme zhromažďovať."},

                {"I UNDERSTAND", "Rozumiem."},

                {"Back", "SPÄŤ"},

                {"Your Privacy Rights", "Vaše práva na ochranu osobných údajov"},

                {"Tricks is supported by advertisments. We can show you more relevant and meaningful advertisments if you allow us to use and share your device data with our following, trusted partners: AppLovin, Admob and Tenjin.", "Tricks podporuje reklamy. Môžeme vám ukázať relevantnejšie a zmysluplnejšie reklamy, ak nám dovolíte používať a zdieľať údaje o vašich zariadeniach s našimi dôveryhodnými partnermi: AppLovin, Admob a Tenjin."},

                {"May we use and share your device data when we show adverts?", "Môžeme používať a zdieľať údaje o vašom zariadení, keď zobrazujeme reklamy?"},

                {"You can adjust your preferences at any time via the settings menu and tapping on Privacy Settings.", "Predvoľby môžete kedykoľvek upraviť v ponuke nastavení a klepnutím na položku Nastavenia ochrany osobných údajov."}
            }
        },

        {
            Language.Slovenian,

            new Dictionary<string, string>() {

                {"Welcome to Tricks", "Dobrodošli v Tricks"},

                {"To comply with new privacy laws, we need to ask you the following questions.", "Za upoštevanje novih zakonov o zasebnosti vas moramo vprašati naslednja vprašanja."},

                {"Are you over 16 years old?", "Ste starejši od 16 let?"},

                {"YES", "DA"},

                {"NO", "NE"},

                {"More Info", "Več informacij"},

                {"Age Verification", "Starostno preverjanje"},

                {"You have selected that you are under the age of 16 years old. You can continue to play Tricks; but we will not collect your personal data.", "Izbrali ste, da ste mlajši od 16 let. Še naprej lahko igrate Tricks; vendar ne bomo zbrali vaših osebnih podatkov."},

                {"I UNDERSTAND", "Razumem."},

                {"Back", "NAZAJ"},

                {"Your Privacy Rights", "Vaše pravice iz zasebnosti"},

                {"Tricks is supported by advertisments. We can show you more relevant and meaningful advertisments if you allow us to use and share your device data with our following, trusted partners: AppLovin, Admob and Tenjin.", "Tricks podpirajo oglasi. Pokažemo vam lahko bolj relevantne in smiselne oglase, če nam dovolite, da z vašimi naslednjimi zaupnimi partnerji uporabljamo in delimo podatke o napravi: AppLovin, Admob in Tenjin."},

                {"May we use and share your device data when we show adverts?", "Ali lahko podatke o napravi uporabljamo in delimo z njimi, ko prikazujemo oglase?"},

                {"You can adjust your preferences at any time via the settings menu and tapping on Privacy Settings.", "Nastavitve lahko kadarkoli nastavite prek menija z nastavitvami in tapnite na Nastavitve zasebnosti."}
            }
        },

        {
            Language.Spanish,

            new Dictionary<string, string>() {

                {"Welcome to Tricks", "Bienvenido a Tricks"},

                {"To comply with new privacy laws, we need to ask you the following questions.", "Para cumplir con las nuevas leyes de privacidad, debemos hacerle las siguientes preguntas."},

                {"Are you over 16 years old?", "¿Tienes más de 16 años?"},

                {"YES", "SÍ"},

                {"NO", "NO"},

                {"More Info", "Más información"},

                {"Age Verification", "Verificación de edad"},

                {"You have selected that you are under the age of 16 years old. You can continue to play Tricks; but we will not collect your personal data.", "Has seleccionado que eres menor de 16 años. Puedes seguir jugando a Tricks; pero no recopilaremos sus datos personales."},

                {"I UNDERSTAND", "Entiendo."},

                {"Back", "Volver"},

                {"Your Privacy Rights", "Sus derechos de privacidad"},

                {"Tricks is supported by advertisments. We can show you more relevant and meaningful advertisments if you allow us to use and share your device data with our following, trusted partners: AppLovin, Admob and Tenjin.", "Tricks es compatible con publicidad. Podemos mostrarle publicidades más relevantes y significativas si nos permite usar y compartir los datos de su dispositivo con nuestros siguientes socios de confianza: AppLovin, Admob y Tenjin."},

                {"May we use and share your device data when we show adverts?", "¿Podemos usar y compartir los datos de su dispositivo cuando mostramos anuncios?"},

                {"You can adjust your preferences at any time via the settings menu and tapping on Privacy Settings.", "Puede ajustar sus preferencias en cualquier momento a través del menú de configuración y tocando Configuración de privacidad."}
            }
        },

        {
            Language.Swedish,

            new Dictionary<string, string>() {

                {"Welcome to Tricks", "Välkommen till Tricks"},

                {"To comply with new privacy laws, we need to ask you the following questions.", "För att följa nya personuppgiftslagar måste vi fråga dig följande frågor."},

                {"Are you over 16 years old?", "Är du över 16 år gammal?"},

                {"YES", "JA"},

                {"NO", "NEJ"},

                {"More Info", "Mer information"},

                {"Age Verification", "åldersverifiering"},

                {"You have selected that you are under the age of 16 years old. You can continue to play Tricks; but we will not collect your personal data.", "Du har valt att du är under 16 år gammal. Du kan fortsätta spela Tricks; men vi samlar inte dina personuppgifter."},

                {"I UNDERSTAND", "Jag förstår."},

                {"Back", "TILLBAKA"},

                {"Your Privacy Rights", "Din integritetsrättigheter"},

                {"Tricks is supported by advertisments. We can show you more relevant and meaningful advertisments if you allow us to use and share your device data with our following, trusted partners: AppLovin, Admob and Tenjin.", "Tricks stöds av reklam. Vi kan visa dig mer relevanta och meningsfulla annonser om du tillåter oss att använda och dela enhetdata med våra följande, betrodda partners: AppLovin, Admob och Tenjin."},

                {"May we use and share your device data when we show adverts?", "Kan vi använda och dela dina enhetdata när vi visar annonser?"},

                {"You can adjust your preferences at any time via the settings menu and tapping on Privacy Settings.", "Du kan när som helst justera dina inställningar via inställningsmenyn och knacka på Privacy Settings."}
            }
        }
    };

    /// <summary>
    /// Returns either a stored translation or the input text itself. The chain is country check,
    /// then country-to-language lookup, then English short-circuit, then translation-table lookup,
    /// and each failing step returns originalEnglishText. Traces: ("YES", "DE") goes Country.DE,
    /// German, "JA"; ("YES", "US") fails the country check and gives "YES"; ("Hello", "FR") goes
    /// French, no key, "Hello". The second parameter is a country code, not a language code. The
    /// text must match a key exactly, including case, spacing and final punctuation.
    /// </summary>
    public static string Translate(string originalEnglishText, string toCountryCodeLanguage) {

        // This check must come before Enum.Parse, which throws for names it cannot match. Codes
        // for countries outside the enum, such as "US", and codes with the wrong case, such as
        // "de", leave here with the text untouched.
        if(!IsInCountryList(toCountryCodeLanguage)) {

            // the player is not in the list of countries that defines languages - simply return the original text and do not translate it
            return originalEnglishText; 
        }

        // ignoreCase is true, but only strings that passed the case-sensitive IsDefined check
        // reach this line. The parsed name therefore always matches exactly, and ignoring case
        // changes nothing here. For example, "SE" parses to Country.SE, and the _languages lookup
        // on the next line then yields Swedish.
        Country toCountryLanguage = (Country)Enum.Parse(typeof(Country), toCountryCodeLanguage, true);

        // we found the country - now lookup the language based on the country
        Language toLanguage = _languages[toCountryLanguage];

        // special case: no translation is needed if the target language for the user is English.
        if (toLanguage == Language.English) {
            // DK, IE, MT and GB all leave here. This return is required because _translations has
            // no English key, so the lookup below would throw KeyNotFoundException for
            // English-target countries.
            return originalEnglishText;
        }

        // if there's no translation from English to the country-specific language, just return the original English text
        if (!_translations[toLanguage].ContainsKey(originalEnglishText)) {
            // Indexing _translations by toLanguage cannot miss here, because every non-English
            // language has a table. ContainsKey then uses the dictionary's default ordinal,
            // case-sensitive string comparison. So "Yes", or "YES " with a trailing space, misses
            // the "YES" key, and Translate returns that input unchanged instead of "JA" for DE.
            return originalEnglishText;
        }

        // return the translated version of the English text
        return _translations[toLanguage][originalEnglishText];
    }
}
