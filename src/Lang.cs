/*
 * Builds one shared table of display strings for one of three languages and remembers the chosen
 * language in player preferences. On a run with no saved choice, SelectLang maps the device's
 * system language to an index (0, 1 or 2, with 2 as the fallback) and stores it under "Lang". It
 * then empties the static table and refills it with the key–text pairs for that index. Awake calls
 * SelectLang when the component loads. Because the table and the method are both static, other
 * code can change the saved "Lang" value and call SelectLang again to switch language while the
 * game runs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Derives from MonoBehaviour only so that Unity's Awake can start the loading. All the data lives
/// in static members, so every instance shares one table, and each instance's Awake rebuilds that
/// same table from the saved index.
/// </summary>
public class Lang : MonoBehaviour
{
    /// <summary>
    /// Maps a string key to the text for the active language. Hashtable compares string keys by
    /// ordinal equality, so lookups are case-sensitive: "Joined" and "joined" are different keys.
    /// Reading an absent key through the indexer returns null rather than throwing. Values come
    /// back typed as object, so callers must cast them to string. The field is public and static,
    /// so any script can read the table, and any script can also change it.
    /// </summary>
    public static Hashtable mess = new Hashtable();
    /// <summary>
    /// Holds 3, the number of language indices the switch in SelectLang handles (0, 1 and 2). The
    /// switch does not read this value, so changing it does not add or remove a language.
    /// </summary>
    public static int count_lang = 3;

    /// <summary>
    /// Unity calls Awake once per instance when the object is created or its scene loads. Awake
    /// runs before Start on the objects loaded with it, so the table is filled before their Start
    /// methods run. If several instances exist, each one repeats the full reload.
    /// </summary>
    private void Awake()
    {
        SelectLang();
    }

    /// <summary>
    /// Works out the language index and rebuilds mess for it. Because the table is cleared before
    /// anything is added, calling this again with the same saved index produces the same table.
    /// Calling it after writing a new "Lang" value switches every later lookup to the new language.
    /// Text that UI elements have already read keeps its old value until those elements look it up
    /// again.
    /// </summary>
    public static void SelectLang()
    {
        // The device language is consulted only while no choice is saved. Once "Lang" exists,
        // later changes to the system language have no effect here.
        if(!PlayerPrefs.HasKey("Lang"))
        {
            // Switches on the enum's name as a string. For example, SystemLanguage.Ukrainian gives
            // "Ukrainian" and index 1. Only three names are matched; a device set to German or
            // Belarusian falls to the default branch and gets index 2.
            switch (Application.systemLanguage.ToString()) {
                case "Russian":
                    {
                        // PlayerPrefs holds the value in memory until it is written to disk by
                        // PlayerPrefs.Save or a normal application exit. If the process ends
                        // before that, the key is missing on the next run and detection runs
                        // again.
                        PlayerPrefs.SetInt("Lang", 0);
                        break;
                    }
                case "Ukrainian":
                    {
                        PlayerPrefs.SetInt("Lang", 1);
                        break;
                    }
                // Writes the same value as the default branch, so an English system language and
                // an unmatched one end up identical.
                case "English":
                    {
                        PlayerPrefs.SetInt("Lang", 2);
                        break;
                    }
                // Every unmatched system language, including Unknown, lands here. The first-run
                // index is therefore always one of the three handled values.
                default:
                    {
                        PlayerPrefs.SetInt("Lang", 2);
                        break;
                    }
            }
        }

        // The clear must come first. Hashtable.Add throws ArgumentException for a key that is
        // already present, so a second call to this method without the clear would fail on its
        // first Add. After the clear, an index that matches no case leaves the table empty.
        mess.Clear();

        // Reads back the saved index, which at this point exists either from an earlier run or
        // from the branch above. A stored value outside 0–2, for example 3 written by other code,
        // matches no case, so the table stays empty and every lookup returns null. The three cases
        // do not add identical key sets, so a key present in one language can read back as null in
        // another.
        switch (PlayerPrefs.GetInt("Lang"))
        {
            // Index 0, chosen automatically for a Russian system language. This case adds the
            // largest key set in the switch. Within a case every key must be new: a repeated key
            // makes Add throw, which aborts the rest of the block and propagates out of SelectLang
            // and Awake.
            case 0:
                {
                    // "lang" holds the full language name and "lang." the short form; the trailing
                    // period alone tells the two keys apart. In case 2, for example, they give
                    // "English" and "En.".
                    mess.Add("lang", "Русский");
                    mess.Add("lang.", "Русс.");
                    mess.Add("language", "Язык");
                    mess.Add("error", "Ошибка");
                    // This key has the same value in all three cases, so it reads the same
                    // whatever index is active.
                    mess.Add("game_name", "Dirt On Tires");
                    // Vehicle names are keyed by index, from car_0 through car_11: twelve entries
                    // in all. A key outside that range, such as car_12, finds nothing and returns
                    // null.
                    mess.Add("car_0", "НИВА 2121");
                    mess.Add("car_1", "УАЗ Hunter");
                    mess.Add("car_2", "УАЗ 469");
                    mess.Add("car_3", "УАЗ 452Д");
                    mess.Add("car_4", "УАЗ 452");
                    mess.Add("car_5", "ГАЗ 3302");
                    mess.Add("car_6", "УАЗ Patriot");
                    mess.Add("car_7", "ЗИС 6");
                    mess.Add("car_8", "Дакар");
                    mess.Add("car_9", "ЗИЛ 130");
                    mess.Add("car_10", "КамАЗ 6520");
                    mess.Add("car_11", "Урал");
                    // Only two map keys exist, map_0 and map_1. They are numbered from 0, like the
                    // car keys.
                    mess.Add("map_0", "Начальная деревня");
                    mess.Add("map_1", "Заброшенная деревня");
                    // Cargo types run from gryz_0 to gryz_8, nine keys in all, numbered from 0.
                    mess.Add("gryz_0", "Перевоз бревен");
                    mess.Add("gryz_1", "Перевоз коробок");
                    mess.Add("gryz_2", "Перевоз бочек с топливом");
                    mess.Add("gryz_3", "Перевоз овощей");
                    mess.Add("gryz_4", "Перевоз пшеницы");
                    mess.Add("gryz_5", "Перевоз людей");
                    mess.Add("gryz_6", "Перевоз щебня");
                    mess.Add("gryz_7", "Перевоз топлива");
                    mess.Add("gryz_8", "Перевоз свай");
                    // A short unit suffix stored as its own key, separate from the longer labels.
                    mess.Add("m", "м.");
                    mess.Add("сongratulations", "Поздравляем!");
                    mess.Add("new_up_level", "Новый уровень");
                    mess.Add("an_achievement", "Получено достижение");
                    mess.Add("achiv_title", "Достижения");
                    mess.Add("done", "Выполнено");
                    // Achievements follow a naming pattern: achiv_N holds the title and
                    // achiv_N_desc the description. Some add a second text part under
                    // achiv_N_desc_2, and some add tier titles under achiv_N_1, achiv_N_2 and so
                    // on.
                    mess.Add("achiv_1", "Купить машину");
                    mess.Add("achiv_1_desc", "Купи новый внедорожник");
                    mess.Add("achiv_2", "Первое задание");
                    mess.Add("achiv_2_desc", "Успешно заверши первое задание");
                    // achiv_3 has a base title plus five tier titles, achiv_3_1 to achiv_3_5,
                    // which makes six names. Its description is split across two keys,
                    // achiv_3_desc and achiv_3_desc_2.
                    mess.Add("achiv_3", "Первые накопления");
                    mess.Add("achiv_3_1", "При деньгах");
                    mess.Add("achiv_3_2", "Стабильный доход");
                    mess.Add("achiv_3_3", "Бизнесмен");
                    mess.Add("achiv_3_4", "Миллионер");
                    mess.Add("achiv_3_5", "Миллиардер");
                    mess.Add("achiv_3_desc", "Накопи");
                    mess.Add("achiv_3_desc_2", "монет");
                    mess.Add("achiv_4", "Иследователь");
                    mess.Add("achiv_4_desc", "Найди 5 секретных мест");
                    mess.Add("achiv_5", "Перевозчик");
                    mess.Add("achiv_5_desc", "Купи свой первый грузовой автомобиль");
                    mess.Add("achiv_6", "Первые слова");
                    mess.Add("achiv_6_desc", "Напиши свое первое сообщение в чат");
                    mess.Add("achiv_7", "Коллекционер");
                    mess.Add("achiv_7_desc", "Купи все машины");
                    mess.Add("achiv_8", "V.I.P.");
                    mess.Add("achiv_8_desc", "Активируй Премиум-подписку");
                    mess.Add("achiv_9", "Спонсор");
                    mess.Add("achiv_9_desc", "Сделай покупку за реальную валюту");
                    // achiv_10 carries the longest tier chain: the base title plus achiv_10_1 to
                    // achiv_10_9, ten names in all. Like achiv_3, its description has two parts.
                    mess.Add("achiv_10", "Новичок");
                    mess.Add("achiv_10_1", "Ученик");
                    mess.Add("achiv_10_2", "Знаток");
                    mess.Add("achiv_10_3", "Бывалый");
                    mess.Add("achiv_10_4", "Профессионал");
                    mess.Add("achiv_10_5", "Эксперт");
                    mess.Add("achiv_10_6", "Мастер");
                    mess.Add("achiv_10_7", "Гуру");
                    mess.Add("achiv_10_8", "Дальнобойщик");
                    mess.Add("achiv_10_9", "Мастер Йода");
                    mess.Add("achiv_10_desc", "Соверши");
                    mess.Add("achiv_10_desc_2", "заездов");
                    mess.Add("achiv_11", "Активный деятель");
                    mess.Add("achiv_11_desc", "Активируй свой первый бонус код");
                    mess.Add("achiv_12", "Бессмертный");
                    mess.Add("achiv_12_desc", "Сделай свое первое сохранение");
                    mess.Add("achiv_13", "Вездеход");
                    mess.Add("achiv_13_desc", "Купи гусеницы на любое авто");
                    mess.Add("achiv_14", "Первопроходец");
                    mess.Add("achiv_14_desc", "Первым перевези груз на базу в режиме по сети");
                    // achiv_15 has four tier titles, achiv_15_1 to achiv_15_4. Its two-part
                    // description uses the same suffixes as achiv_3 and achiv_10.
                    mess.Add("achiv_15", "Карманные расходы");
                    mess.Add("achiv_15_1", "Новые расходники");
                    mess.Add("achiv_15_2", "Серьёзная покупка");
                    mess.Add("achiv_15_3", "Мажор");
                    mess.Add("achiv_15_4", "Шикуем");
                    mess.Add("achiv_15_desc", "Потрать в сумме");
                    mess.Add("achiv_15_desc_2", "монет");
                    mess.Add("achiv_16", "Выход в свет");
                    mess.Add("achiv_16_desc", "Зайди хоть один раз в режим по сети");
                    mess.Add("achiv_17", "Водолаз");
                    mess.Add("achiv_17_desc", "Нырнуть на машине в воду");
                    // achiv_18 has seven tier titles, achiv_18_1 to achiv_18_7, after the base
                    // title.
                    mess.Add("achiv_18", "Бот");
                    mess.Add("achiv_18_1", "Прохожий");
                    mess.Add("achiv_18_2", "Гость");
                    mess.Add("achiv_18_3", "Ламер");
                    mess.Add("achiv_18_4", "Нуб");
                    mess.Add("achiv_18_5", "Игрок");
                    mess.Add("achiv_18_6", "Постоялец");
                    mess.Add("achiv_18_7", "Постоянный игрок");
                    mess.Add("achiv_18_desc", "Зайди в игру");
                    mess.Add("achiv_18_desc_2", "раз");
                    mess.Add("achiv_19", "Не до сна");
                    mess.Add("achiv_19_desc", "Проведи на карте 5 игровых суток");
                    mess.Add("achiv_20", "Вооружен до зубов");
                    mess.Add("achiv_20_desc", "Прокачай максимально одну из машин");
                    mess.Add("achiv_21", "Море по колено");
                    mess.Add("achiv_21_desc", "Подними машину на максимальную высоту");
                    mess.Add("achiv_22", "Любитель трудностей");
                    mess.Add("achiv_22_desc", "Довези груз ни разу не воспользовавшись лебедкой");
                    // achiv_23 has a two-part description but no tier titles. Only the keys that
                    // are actually added exist, so achiv_23_1 reads as null.
                    mess.Add("achiv_23", "9 жизней");
                    mess.Add("achiv_23_desc", "Выберись из воды с заглушенным двигателем");
                    mess.Add("achiv_23_desc_2", "раз");
                    // "coin", "monet" and "money" are three separate keys. In this case "money" is
                    // capitalised and the other two are not, so callers get different text
                    // depending on which key they use.
                    mess.Add("coin", "монет");
                    mess.Add("volume", "Звук");
                    mess.Add("vibrate", "Вибрация");
                    mess.Add("control", "Управление");
                    // The trailing period is part of each key, so a lookup of "on" without the
                    // period finds nothing.
                    mess.Add("on.", "Вкл.");
                    mess.Add("off.", "Выкл.");
                    // Three control-scheme labels, control_0 to control_2, numbered from 0.
                    mess.Add("control_0", "Стрелки");
                    mess.Add("control_1", "Руль");
                    mess.Add("control_2", "Акселерометр");
                    mess.Add("load_scene", "Идет загрузка");
                    mess.Add("guest", "Гость");
                    mess.Add("information", "Информация");
                    mess.Add("attention", "Внимание");
                    // The limits of 3 and 10 appear only as words in this message. Nothing in this
                    // class checks a length.
                    mess.Add("e_nick_length", "Длина ника не должна быть меньше 3 и не больше 10 символов");
                    mess.Add("server_length", "Название комнаты не должно быть меньше 3 и не больше 10 символов");
                    mess.Add("error_enter_mission", "К сожалению ваш тип кузова не позволяет перевозить данный вид груза");
                    mess.Add("enter_bonus_code", "Введите бонус-код сюда");
                    mess.Add("activate", "Активировать");
                    mess.Add("settings", "Настройки");
                    mess.Add("activate_title", "Активация бонус-кода");
                    // The value is two literals joined with +. The \n begins a new line. The
                    // <color> tag is rich-text markup, which a Unity text component renders as
                    // color only when rich text is enabled on it; otherwise the tag shows as
                    // literal characters.
                    mess.Add("activate_text", "С помощью данного окна можно активировать различные бонусы."
                        + "\n<color='gray'>Бонус-код выдается за участие в различных конкурсах</color> которые мы проводим в нашей группе ВКонтакте.");
                    mess.Add("recovery_buy", "Восст. покупки");
                    mess.Add("change_nick", "Сменить ник");
                    // Keys are plain strings and may contain '/', so "save/load" and
                    // "save/load_desc" are looked up exactly as written.
                    mess.Add("save/load", "Сохранить/Загрузить");
                    mess.Add("save", "Сохранить");
                    mess.Add("load", "Загрузить");
                    // Also built from two literals, with a \n between the sentences.
                    mess.Add("save/load_desc", "Здесь вы можете сохранить весь ваш прогресс чтобы не потерять его."
                        + "\nПо всем вопросам пишите в нашу тех. поддержку: feedback@studio.example");
                    mess.Add("play_title", "Выбор режима");
                    mess.Add("singleplayer", "Одиночная игра");
                    mess.Add("multiplayer", "Игра с друзьями");
                    mess.Add("garage", "Гараж");
                    mess.Add("change_nick_title", "Смена ника");
                    mess.Add("change_nick_placeholder", "Введите свой новый ник");
                    mess.Add("use_default_nick", "Использовать стандартный ник");
                    mess.Add("change_nick_desc", "Внимание: длина ника должна быть не меньше 3 и не больше 10 символов.");
                    mess.Add("play", "Играть");
                    mess.Add("enter2", "Войти");
                    mess.Add("quality_desc", "Эта функция понижает качество графики, чтобы увеличить производительность игры на устройстве");
                    mess.Add("warning_rewrite_code", "Данный код уже был использован");
                    mess.Add("warning_none_db_code", "Данного кода не существует");
                    // "unknown_error" and "error_4" are separate keys with separate texts. Callers
                    // choose which message to show by the key they read.
                    mess.Add("unknown_error", "Неопознанная ошибка (Обратитесь к разработчику).");
                    mess.Add("you_will_be_credited", "Вам начислено");
                    mess.Add("money", "Монет");
                    mess.Add("you_activate_the_machine", "Вам активирована машина");
                    mess.Add("error_4", "Ошибка №4 (Обратитесь к разработчику).");
                    mess.Add("for", "Для");
                    mess.Add("car", "Автомобиль");
                    mess.Add("cara", "Автомобиля");
                    mess.Add("activated", "Активировано");
                    mess.Add("carcycle", "Автомобиль");
                    mess.Add("full_max", "Полный комплект");
                    mess.Add("transmission_max", "Максимальная трансмиссия");
                    mess.Add("power_max", "Максимальная мощность");
                    mess.Add("brake_max", "Максимальные тормоза");
                    mess.Add("tuningbody_max", "Максимальный внешний тюнинг");
                    mess.Add("wheel_max", "Максимальные колеса");
                    mess.Add("rope_max", "Максимальная лебедка");
                    mess.Add("last_saved", "Последнее сохранение");
                    mess.Add("select_car", "Выбор машины");
                    mess.Add("select_bonus", "Выбор бонуса");
                    mess.Add("select_car2", "Выберите автомобиль");
                    mess.Add("list_serverbtn", "Список комнат");
                    mess.Add("friend_gamebtn", "Игра с друзьями");
                    mess.Add("random_game", "Случайная игра");
                    mess.Add("connect", "Подключиться");
                    mess.Add("name", "Название");
                    mess.Add("players", "Игроков");
                    mess.Add("map", "Карта");
                    mess.Add("desc_friend_games", "С помощью даного окна вы можете играть в одной комнате с вашими друзьями.");
                    // The escaped \" inside the literal puts real quotation marks into the stored
                    // text.
                    mess.Add("DescPrivate", "Кнопка \"приватная комната\" доступна только при активации премиум аккаунта.");
                    mess.Add("create", "Создать");
                    mess.Add("name_server", "Название комнаты");
                    mess.Add("private_server", "Приватная комната");
                    mess.Add("back", "Назад");
                    // bonus0 to bonus3 hold short phrases, and bonus0_title to bonus3_title hold
                    // the matching headings. The percentages in the titles (5, 5, 15 and 7) are
                    // literal text; no calculation here reads them.
                    mess.Add("bonus0", "к доходу");
                    mess.Add("bonus1", "к мощности двигателя автомобиля");
                    mess.Add("bonus2", "к обьему топливного бака");
                    mess.Add("bonus3", "к проходимости");
                    mess.Add("you_are_sure", "Вы уверены что хотите купить бонус");
                    mess.Add("bonus0_title", "+5% к доходу");
                    mess.Add("bonus1_title", "+5% к мощности");
                    mess.Add("bonus2_title", "+15% к емкости бака");
                    mess.Add("bonus3_title", "+7% к проходимости");
                    mess.Add("select_map", "Выбор карты");
                    mess.Add("multiplayer_title", "По сети");
                    mess.Add("close", "Закрыть");
                    // Room and connection error messages. photon_error_1_2 adds a second line of
                    // detail for photon_error_1 under a separate key.
                    mess.Add("photon_error_0", "Ошибка: Не удается создать комнату (комната с данным названием уже создана)");
                    mess.Add("photon_error_1", "Ошибка: Не удается присоединиться к комнате");
                    mess.Add("photon_error_1_2", "Комната переполнена или имеет неверное имя");
                    mess.Add("photon_error_2", "Ошибка подключения");
                    mess.Add("photon_ccu_max", "Сервер переполнен. Извините за неудобства.");
                    mess.Add("on_disconnected_from_photon", "Вы отключены от сервера");
                    mess.Add("reconnect_text", "Вы были отключены от сервера, скорее всего у вас слабый/отсуствует интернет.");
                    // Unlike most keys, these are written in PascalCase. Because lookups are
                    // case-sensitive, a caller must spell each one exactly, for example
                    // "ConnectedToMaster".
                    mess.Add("ConnectingToNameServer", "Подключение к серверам");
                    mess.Add("PeerCreated", "Ошибка подключения");
                    mess.Add("Authenticating", "Синхронизация");
                    mess.Add("ConnectingToMasterserver", "Подключение к серверам");
                    // "ConnectingToNameServer" and "ConnectingToMasterserver" are distinct keys
                    // that can hold the same text. Note the lowercase s in "Masterserver", which
                    // must be matched exactly.
                    mess.Add("ConnectedToMaster", "Готов к работе");
                    mess.Add("ConnectingToGameserver", "Подключение к игровой комнате");
                    mess.Add("Joining", "Вход");
                    mess.Add("Joined", "Вы подключены");
                    mess.Add("servers_create", "Комнат создано");
                    mess.Add("ping", "Пинг");
                    mess.Add("play_go", "Играть");
                    mess.Add("next", "Далее");
                    mess.Add("ms", "мс.");
                    mess.Add("please_update_game", "Для игры в режиме по сети вам нужно обновить игру.");
                    mess.Add("curr_version", "Текущая версия");
                    mess.Add("actual_version", "Доступная версия");
                    mess.Add("not_internet", "Для игры в режиме по сети вам нужно включить интернет.");
                    mess.Add("update_win_title", "Ура, обновление!");
                    mess.Add("update_win_download", "Скачать обновление");
                    mess.Add("version", "Версия");
                    mess.Add("critical_update", "Критичное обновление");
                    mess.Add("critical_update_text", "Мы настоятельно рекомендуем вам обновить вашу игру т.к. текущее обновление является крайне не стабильным");
                    mess.Add("context_update", "На ваше устройство вышла новая версия игры");
                    mess.Add("faq", "Частые вопросы");
                    // Six literals are joined with +. The value begins with \n, so it starts with
                    // an empty line, and each later \n or \n\n breaks the answer into separate
                    // lines.
                    mess.Add("faq_text", "\n Премиум-аккаунт покупается лишь один раз!" +
                        "\n\nДля чего нужен премиум аккаунт?" +
                        "\nОтвет: " +
                        "\n-Добавляет количество получаемой прибыли на +5% " +
                        "\n-Выделяет определенным цветом ник игрока " +
                        "\n-Дает возможность создания приватной комнаты для игры с друзьями.");
                    mess.Add("change_colornick", "Изменить цвет ника");
                    mess.Add("change_gos_nomer", "Изменить гос. номер");
                    mess.Add("bonus", "Бонус");
                    mess.Add("1pc.", "1 шт.");
                    mess.Add("buy", "Купить");
                    mess.Add("select_color_nick_title", "Выбор цвета ника");
                    mess.Add("change", "Сменить");
                    // The \n inside the value splits this label over two lines. "buy_monets" on
                    // the next line does the same.
                    mess.Add("monet_shop", "Игровой\nмагазин");
                    mess.Add("buy_monets", "Покупка\nмонет");
                    mess.Add("change_gos_nomer_title", "Смена гос. номера");
                    mess.Add("loading", "Загрузка");
                    mess.Add("stopped", "остановлено");
                    mess.Add("buffer", "Загрузка:");
                    mess.Add("next2", "Следующая");
                    mess.Add("previous", "Предыдущая");
                    // The value contains single quotes around Play. They need no escaping inside a
                    // double-quoted C# literal.
                    mess.Add("unknown", "Нажмите 'Play'");
                    mess.Add("type_gryz", "Тип груза");
                    mess.Add("award_gryz", "Награда за выполнение");
                    mess.Add("time_gryz", "Время на выполнение");
                    mess.Add("mass_gryz", "Масса груза");
                    mess.Add("minute", "Минут");
                    mess.Add("kg", "Кг");
                    mess.Add("none_with_pricep", "Взять груз");
                    mess.Add("with_pricep", "С прицепом");
                    mess.Add("you_cancel_mission", "Вы отменили задание");
                    mess.Add("time_is_over", "Время закончилось");
                    mess.Add("credited_with", "Начислено");
                    mess.Add("music_to_play", "Музыка заиграет после выхода из режима паузы");
                    mess.Add("all2", "Всего");
                    mess.Add("in_round", "За раунд");
                    mess.Add("donate_title", "Спасибо за поддержку!");
                    mess.Add("donate_text", "Вам начислено:");
                    mess.Add("monet", "монет");
                    mess.Add("none_money", "К сожалению у вас недостаточно монет.");
                    mess.Add("yes_money", "Хотите больше монет?");
                    mess.Add("buy_success", "Товар успешно куплен!");
                    mess.Add("donate_car_buy", "Вы получили");
                    mess.Add("everyday_title", "Вы получаете ежедневный бонус!");
                    mess.Add("everyday_title2", "Заходи каждый день и получай бонусы!");
                    mess.Add("everyday_get", "Забрать награду");
                    mess.Add("new_level", "Новый уровень");
                    mess.Add("auto_select_graphics", "Подобрать параметры графики");
                    mess.Add("info_player_title", "Информация об игроке");
                    mess.Add("level", "Уровень");
                    mess.Add("zarabotano", "Заработано за раунд");
                    mess.Add("ver_game", "Версия игры");
                    mess.Add("load_data_success_title", "Данные загружены успешно!");
                    mess.Add("load_data_success_text", "Сохраненые ранее данные успешно загружены!");
                    mess.Add("load_data_success_error", "Ошибка загрузки сохраненных данных\nПопробуйте еще раз");
                    mess.Add("save_win_title", "Ваши сохраненные данные");
                    mess.Add("save_data_success_title", "Данные сохранены успешно!");
                    mess.Add("save_data_success_text", "Данные успешно сохранены на самом надежном сервере!");
                    mess.Add("save_data_success_error", "Ошибка сохранения данных\nПопробуйте еще раз");
                    mess.Add("repair", "Ремонт");
                    mess.Add("min.", "мин.");
                    mess.Add("sec.", "сек.");
                    mess.Add("repair_player_help", "Вам помогли отремонтировать машину");
                    mess.Add("repair_ok", "Машина отремонтирована");
                    mess.Add("help_driver", "Помочь водителю");
                    mess.Add("help_fuel", "Помочь и заправить");
                    // The fraction 1/3 here is message text only; the fuel transfer itself is not
                    // computed in this class.
                    mess.Add("help_fuel_desc", "При нажатии данной клавишы вы передадите 1/3 своего бензина нуждающийся машине");
                    mess.Add("help_fuel_small", "У вас слишком низкий запас топлива, чтобы делиться им");
                    mess.Add("fuel_player_help", "Вам помогли заправить машину");
                    mess.Add("please_wait", "Пожалуйста, подождите");
                    mess.Add("connect_room", "Подключение к комнате");
                    mess.Add("please_on_player_vol", "Для переговоров вам нужно включить звук других игроков в окне паузы");
                    // Three connection keys are added: two for a disconnect and one for a connect.
                    // There is no OnPhotonPlayerConnected2, so reading that key returns null.
                    mess.Add("OnPhotonPlayerDisconnected1", "Игрок");
                    mess.Add("OnPhotonPlayerDisconnected2", "отключился");
                    mess.Add("OnPhotonPlayerConnected1", "подключился");
                    mess.Add("not_found_beep", "К сожалению у вас не куплен гудок");
                    mess.Add("none_timer", "Без времени");
                    mess.Add("none_ethernet", "Упс, похоже у вас нету интернета, попробуйте включить его и нажать кнопку снова");
                    mess.Add("old_version", "Вы используете старую версию игры. Для игры по сети вы должны обновить игру.");
                    mess.Add("list_update", "Список изменений");
                    mess.Add("none_select_car", "Для продолжения выберите машину");
                    // The amount 2000 is part of the fixed text. Changing a reward elsewhere does
                    // not update this message.
                    mess.Add("money_subsc", "Вам начислено 2000 монет, за подписку на нашу группу. Спасибо!");
                    mess.Add("subscribe", "Подпишись");
                    mess.Add("and_give", "И получи");
                    mess.Add("not_engine_start", "Невозможно завести двигатель в данный момент");
                    mess.Add("not_respawn_repair", "Невозможно вернуться, так как у вас сломан автомобиль");
                    mess.Add("repair_help_win", "Нажатая вами клавиша позволяет немедленно начать ремонтировать ваш автомобиль");
                    // These three messages put the game title on a second line by means of \n.
                    mess.Add("kick_you_text", "Вы кикнуты с данного сервера администрацией игры\nDirt On Tires 2: Village");
                    mess.Add("chatmute_you_text", "Вам заблокирована возможность писать в чате администрацией игры\nDirt On Tires 2: Village");
                    mess.Add("voicemute_you_text", "Вам заблокирована голосовая связь администрацией игры\nDirt On Tires 2: Village");
                    mess.Add("not_ethernet_main", "Упс, похоже у вас выключен интернет, попробуйте включить его и нажать эту кнопку еще раз!");
                    mess.Add("connect_account_main", "Подключение аккаунта");
                    // Built from two literals. The 24-hour figure is fixed text.
                    mess.Add("banned_text_main", "Вас забанили в игре на 24 часа, за неоднократные нарушения."
                        + "\nТех. поддержка Prinotor Games: feedback@studio.example");
                    mess.Add("add_friend", "Добавить в друзья");
                    mess.Add("room", "Комната");
                    mess.Add("friends_online", "Друзей онлайн");
                    mess.Add("friends_loading", "Загрузка списка друзей...");
                    mess.Add("player_added", "Игрок добавлен вам в друзья");
                    mess.Add("player_no_added", "Этого игрока не удалось добавить в друзья, попробуйте позже");
                    mess.Add("player_deleted", "Игрок удален из друзей");
                    mess.Add("player_no_deleted", "Этого игрока не удалось удалить из друзей, попробуйте позже");
                    mess.Add("player_already_friends", "Этот игрок уже состоит у вас в друзьях");
                    mess.Add("accept_connect_to_player", "Желаете ли вы подключиться к этому игроку?");
                    mess.Add("accept_delete_friend", "Вы желаете удалить этого друга?");
                    mess.Add("err_delete_friend", "Не удалось удалить друга, попробуйте позже");
                    mess.Add("delete", "Удалить");
                    mess.Add("help_repair_desc", "При нажатии данной клавишы вы поможете отремонтировать нуждающуюся машину (это бесплатно)");
                    mess.Add("chat", "Чат");
                    mess.Add("actions", "Действия");
                    mess.Add("about_us", "О нас");
                    mess.Add("our_contacts", "Наши контакты");
                    mess.Add("about_us_text", "Над игрой работала:\nКоманда разработчиков \n<color=\"orange\">\"Prinotor Games\"</color>");
                    mess.Add("none_fuel_toast", "У вас закончился бензин");
                    mess.Add("in_menu", "В меню");
                    mess.Add("next_checkpoint", "Чекпоинт изменился");
                    mess.Add("rope_not_length", "Не хватает длины лебедки");
                    mess.Add("rope_cant_select", "Нельзя выбрать этот обьект");
                    mess.Add("rope_cant_yourself", "Нельзя выбрать самого себя");
                    mess.Add("rope_clamp_not_withstand", "Крепления не выдержали");
                    // Six tier labels, monet0 to monet5. These keys have no underscore before the
                    // digit, unlike car_ and map_.
                    mess.Add("monet0", "Начинающий");
                    mess.Add("monet1", "Эконом");
                    mess.Add("monet2", "Бомжор");
                    mess.Add("monet3", "Бизнесмен");
                    mess.Add("monet4", "Магнат");
                    mess.Add("monet5", "Миллионер");
                    // Tuning labels share the ls_ prefix. Part names such as ls_Body and ls_Engine
                    // use a capital letter after the prefix, and lookups must match that case.
                    mess.Add("ls_tuningcar", "Тюнинг");
                    mess.Add("ls_buy", "Купить");
                    mess.Add("ls_up", "Улучшить");
                    mess.Add("ls_edit", "Изменить");
                    mess.Add("ls_update", "Установить");
                    mess.Add("ls_check", "Установлен");
                    mess.Add("ls_required", "Требуется");
                    mess.Add("ls_level", "Уровень");
                    mess.Add("ls_Body", "Кузов");
                    mess.Add("ls_Transmission", "Трансмиссия");
                    mess.Add("ls_Brake", "Тормоз");
                    mess.Add("ls_Rope", "Лебедка");
                    mess.Add("ls_Engine", "Двигатель");
                    // Lookups must use this key exactly as spelled, including "Suspention".
                    mess.Add("ls_Suspention", "- Жесткость +");
                    mess.Add("ls_Lift", "- Высота +");
                    mess.Add("ls_Beep", "Гудок");
                    mess.Add("ls_Toner", "Тонировка");
                    mess.Add("ls_buydonate", "Купить За Деньги");
                    // Wheel-type labels run from ls_wh1 to ls_wh5, numbered from 1 rather than 0.
                    // There is no ls_wh0.
                    mess.Add("ls_wh1", "Дорожные");
                    mess.Add("ls_wh2", "Тракторные");
                    mess.Add("ls_wh3", "Грязевые");
                    mess.Add("ls_wh4", "Болотные");
                    mess.Add("ls_wh5", "Цепи");
                    mess.Add("ls_max", "Максимум");

                    mess.Add("cancel", "Отмена");

                    // Friend-list labels. "action" here and "actions" added earlier are two
                    // different keys.
                    mess.Add("friendlist", "Список друзей");
                    mess.Add("none_friends", "Друзей нет");
                    mess.Add("nick", "Ник");
                    mess.Add("status", "Статус");
                    mess.Add("action", "Действия");

                    mess.Add("friends", "Друзья");
                    mess.Add("clans", "Кланы");
                    mess.Add("socials", "Социальные");
                    mess.Add("count_friend", "Всего друзей");
                    mess.Add("in_online", "В онлайне");
                    mess.Add("profile_title", "Профиль игрока");
                    mess.Add("select_avatar", "Выберите аватар");
                    mess.Add("nick_change_success", "Ник изменен успешно");
                    mess.Add("nick_color_success", "Цвет ника изменен успешно");
                    mess.Add("price", "Цена");
                    mess.Add("change_color", "Сменить цвет");
                    mess.Add("change_avatar", "Сменить аватар");
                    mess.Add("change_gosnomer", "Гос. номер изменен успешно");
                    mess.Add("change_avatar_success", "Аватар сменен успешно");
                    mess.Add("default_avatar", "Обычные");
                    mess.Add("special_avatar", "Без фона");

                    // Clan labels. "clan_name" and "name_clan" (added further down) are separate
                    // keys that hold the same text in this case. Most keys in this group, such as
                    // "create_clan", "list_clan" and "my_clan", are added only by case 0.
                    mess.Add("clan_name", "Название клана");
                    mess.Add("players_count", "Игроков");
                    mess.Add("clan_score", "Очков клана");
                    mess.Add("top_players", "Топ игроки");
                    mess.Add("missions_title", "Миссий");
                    mess.Add("earned", "Заработано");
                    // Kick-vote messages. "kick" and "dont_kick" are added here, but among them
                    // only "dont_kick" is also added by cases 1 and 2.
                    mess.Add("player_vote", "Предлагает кикнуть");
                    mess.Add("you_kick", "Большинство игроков проголосовало чтобы кикнуть вас.");
                    mess.Add("kick", "Кикнуть");
                    mess.Add("dont_kick", "Нельзя проводить голосование на кик так часто!");
                    mess.Add("dont_kick2", "Нельзя кикать этого игрока часто!");
                    mess.Add("kiks2", "Кикнут с комнаты");
                    // "timeout" and "timeout_mp" hold different texts in this case. In case 2 they
                    // share one value.
                    mess.Add("timeout", "Похоже на вашем устройстве отсутствует интернет, без интернета вам будет не доступен некоторый функционал");
                    mess.Add("timeout_mp", "Похоже на вашем устройстве отсутствует интернет, без интернета вам не доступна игра по сети");

                    mess.Add("none_clans", "Кланов не найдено");
                    mess.Add("you_none_clan", "Вы не состоите в клане");
                    mess.Add("create_clan", "Создать клан");
                    mess.Add("create_clan2", "Создание клана");
                    mess.Add("descript_invite_clan", "Вступить в клан можно только по приглашению от лидера клана");
                    // "price_create_clan" exists only in case 0. Cases 1 and 2 add only
                    // "price_create_clan2".
                    mess.Add("price_create_clan", "Стоимость создания: 1 000 000 монет");
                    mess.Add("price_create_clan2", "Списано 1 000 000 монет за создание клана");
                    mess.Add("name_clan", "Название клана");
                    mess.Add("tag_clan", "Тег");
                    mess.Add("tag_clan_ex", "Например: ONE2_");
                    mess.Add("slogan_clan", "Девиз клана");
                    mess.Add("desc_clan", "Описание клана");
                    mess.Add("select_logo", "Выбрать эмблему");
                    mess.Add("list_clan", "Список кланов");
                    mess.Add("my_clan", "Мой клан");
                    mess.Add("members", "Участники");
                    // The ranges given here (3–12, 2–4, 4–35 and 10–100) are message text only; no
                    // length check is made in this class.
                    mess.Add("name_length", "Название клана должно быть от 3 до 12 символов");
                    mess.Add("tag_length", "Тег должен быть от 2 до 4 символов");
                    mess.Add("none_logo", "Не выбран логотип клана");
                    mess.Add("slogan_length", "Девиз должен быть от 4 до 35 символов");
                    mess.Add("desc_length", "Описание должно быть от 10 до 100 символов");
                    mess.Add("delete_clan", "Удалить клан");
                    mess.Add("deleted_clan", "Ваш клан удален успешно");
                    mess.Add("clan_bonus", "Бонусы");
                    mess.Add("clan_scores", "Очков клана (ОК)");
                    mess.Add("bonus_buy_ok", "Выбранный бонус куплен успешно");
                    mess.Add("clan_scores_none", "К сожалению у вас недостаточно очков клана");
                    mess.Add("invite_clan", "Добавить в клан");
                    mess.Add("accept_clan", "Вступить");
                    mess.Add("joined_clan", "Вы вступили в клан");
                    mess.Add("you_invite_clan", "Вас пригласили в клан");
                    mess.Add("none_show", "Больше не показывать");
                    mess.Add("removed_member", "Игрок исключен из клана");
                    mess.Add("exit_clan", "Выйти из клана");
                    mess.Add("none_buy", "Не куплено");
                    mess.Add("leaved_clan", "Вы вышли из клана");
                    mess.Add("add_score", "Начислено");
                    mess.Add("add_score2", "очков клана");
                    mess.Add("error_add_score", "Ошибка начисления очков клана (Перезапустите игру)");
                    // The bracket characters sit inside single quotes in the text. This key is
                    // added only by case 0.
                    mess.Add("error_change_nick2", "Ник не должен содержать '[', ']', '{', '}'");
                    mess.Add("za_bonus", "За личный бонус");
                    mess.Add("za_clanbonus", "За клан-бонус");
                    // Each case ends with break, because C# does not allow falling through into
                    // the next case. One call therefore fills the table from exactly one case.
                    break;
                }
            // Index 1, chosen automatically for a Ukrainian system language. It adds fewer keys
            // than case 0: "default_avatar", "create_clan", "kick" and "error_change_nick2", among
            // others, are never added. With this index, those lookups return null.
            case 1:
                {
                    mess.Add("lang", "Український");
                    mess.Add("lang.", "Укр.");
                    mess.Add("language", "Мова");
                    mess.Add("error", "Помилка");
                    mess.Add("game_name", "Dirt On Tires");
                    mess.Add("car_0", "НИВА 2121");
                    mess.Add("car_1", "УАЗ Hunter");
                    mess.Add("car_2", "УАЗ 469");
                    mess.Add("car_3", "УАЗ 452Д");
                    mess.Add("car_4", "УАЗ 452");
                    mess.Add("car_5", "ГАЗ 3302");
                    mess.Add("car_6", "УАЗ Patriot");
                    mess.Add("car_7", "ЗИС 6");
                    mess.Add("car_8", "Дакар");
                    mess.Add("car_9", "ЗІЛ 130");
                    mess.Add("car_10", "КамАЗ 6520");
                    mess.Add("car_11", "Урал");
                    mess.Add("map_0", "Начальная деревня");
                    mess.Add("map_1", "Заброшенная деревня");
                    mess.Add("gryz_0", "Перевоз бревен");
                    mess.Add("gryz_1", "Перевоз коробок");
                    mess.Add("gryz_2", "Перевоз бочек с топливом");
                    mess.Add("gryz_3", "Перевоз овощей");
                    mess.Add("gryz_4", "Перевоз пшеницы");
                    mess.Add("gryz_5", "Перевезення людей");
                    mess.Add("gryz_6", "Перевезення щебеню");
                    mess.Add("gryz_7", "Перевезення пального");
                    mess.Add("gryz_8", "Перевезення паль");
                    // Case 1 begins with the same keys, in the same order, as case 0, and many
                    // values match case 0 word for word.
                    mess.Add("m", "м.");
                    mess.Add("сongratulations", "Поздравляем!");
                    mess.Add("new_up_level", "Новый уровень");
                    mess.Add("an_achievement", "Получено достижение");
                    mess.Add("achiv_title", "Достижения");
                    mess.Add("done", "Выполнено");
                    mess.Add("achiv_1", "Купить машину");
                    mess.Add("achiv_1_desc", "Купи новый внедорожник");
                    mess.Add("achiv_2", "Первое задание");
                    mess.Add("achiv_2_desc", "Успешно заверши первое задание");
                    mess.Add("achiv_3", "Первые накопления");
                    mess.Add("achiv_3_1", "При деньгах");
                    mess.Add("achiv_3_2", "Стабильный доход");
                    mess.Add("achiv_3_3", "Бизнесмен");
                    mess.Add("achiv_3_4", "Миллионер");
                    mess.Add("achiv_3_5", "Миллиардер");
                    mess.Add("achiv_3_desc", "Накопи");
                    mess.Add("achiv_3_desc_2", "монет");
                    mess.Add("achiv_4", "Иследователь");
                    mess.Add("achiv_4_desc", "Найди 5 секретных мест");
                    mess.Add("achiv_5", "Перевозчик");
                    mess.Add("achiv_5_desc", "Купи свой первый грузовой автомобиль");
                    mess.Add("achiv_6", "Первые слова");
                    mess.Add("achiv_6_desc", "Напиши свое первое сообщение в чат");
                    mess.Add("achiv_7", "Коллекционер");
                    mess.Add("achiv_7_desc", "Купи все машины");
                    mess.Add("achiv_8", "V.I.P.");
                    mess.Add("achiv_8_desc", "Активируй Премиум-подписку");
                    mess.Add("achiv_9", "Спонсор");
                    mess.Add("achiv_9_desc", "Сделай покупку за реальную валюту");
                    mess.Add("achiv_10", "Новичок");
                    mess.Add("achiv_10_1", "Ученик");
                    mess.Add("achiv_10_2", "Знаток");
                    mess.Add("achiv_10_3", "Бывалый");
                    mess.Add("achiv_10_4", "Профессионал");
                    mess.Add("achiv_10_5", "Эксперт");
                    mess.Add("achiv_10_6", "Мастер");
                    mess.Add("achiv_10_7", "Гуру");
                    mess.Add("achiv_10_8", "Дальнобойщик");
                    mess.Add("achiv_10_9", "Мастер Йода");
                    mess.Add("achiv_10_desc", "Соверши");
                    mess.Add("achiv_10_desc_2", "заездов");
                    mess.Add("achiv_11", "Активный деятель");
                    mess.Add("achiv_11_desc", "Активируй свой первый бонус код");
                    mess.Add("achiv_12", "Бессмертный");
                    mess.Add("achiv_12_desc", "Сделай свое первое сохранение");
                    mess.Add("achiv_13", "Вездеход");
                    mess.Add("achiv_13_desc", "Купи гусеницы на любое авто");
                    mess.Add("achiv_14", "Первопроходец");
                    mess.Add("achiv_14_desc", "Первым перевези груз на базу в режиме по сети");
                    mess.Add("achiv_15", "Карманные расходы");
                    mess.Add("achiv_15_1", "Новые расходники");
                    mess.Add("achiv_15_2", "Серьёзная покупка");
                    mess.Add("achiv_15_3", "Мажор");
                    mess.Add("achiv_15_4", "Шикуем");
                    mess.Add("achiv_15_desc", "Потрать в сумме");
                    mess.Add("achiv_15_desc_2", "монет");
                    mess.Add("achiv_16", "Выход в свет");
                    mess.Add("achiv_16_desc", "Зайди хоть один раз в режим по сети");
                    mess.Add("achiv_17", "Водолаз");
                    mess.Add("achiv_17_desc", "Нырнуть на машине в воду");
                    mess.Add("achiv_18", "Бот");
                    mess.Add("achiv_18_1", "Прохожий");
                    mess.Add("achiv_18_2", "Гость");
                    mess.Add("achiv_18_3", "Ламер");
                    mess.Add("achiv_18_4", "Нуб");
                    mess.Add("achiv_18_5", "Игрок");
                    mess.Add("achiv_18_6", "Постоялец");
                    mess.Add("achiv_18_7", "Постоянный игрок");
                    mess.Add("achiv_18_desc", "Зайди в игру");
                    mess.Add("achiv_18_desc_2", "раз");
                    mess.Add("achiv_19", "Не до сна");
                    mess.Add("achiv_19_desc", "Проведи на карте 5 игровых суток");
                    mess.Add("achiv_20", "Вооружен до зубов");
                    mess.Add("achiv_20_desc", "Прокачай максимально одну из машин");
                    mess.Add("achiv_21", "Море по колено");
                    mess.Add("achiv_21_desc", "Подними машину на максимальную высоту");
                    mess.Add("achiv_22", "Любитель трудностей");
                    mess.Add("achiv_22_desc", "Довези груз ни разу не воспользовавшись лебедкой");
                    mess.Add("achiv_23", "9 жизней");
                    mess.Add("achiv_23_desc", "Выберись из воды с заглушенным двигателем");
                    mess.Add("achiv_23_desc_2", "раз");
                    mess.Add("coin", "монет");
                    mess.Add("volume", "Звук");
                    mess.Add("vibrate", "Вибрация");
                    mess.Add("control", "Управление");
                    mess.Add("on.", "Вкл.");
                    mess.Add("off.", "Выкл.");
                    mess.Add("control_0", "Стрелки");
                    mess.Add("control_1", "Руль");
                    mess.Add("control_2", "Акселерометр");
                    mess.Add("load_scene", "Идет загрузка");
                    mess.Add("guest", "Гость");
                    mess.Add("information", "Информация");
                    mess.Add("attention", "Внимание");
                    mess.Add("e_nick_length", "Длина ника не должна быть меньше 3 и не больше 10 символов");
                    mess.Add("server_length", "Название комнаты не должно быть меньше 3 и не больше 10 символов");
                    mess.Add("error_enter_mission", "К сожалению ваш тип кузова не позволяет перевозить данный вид груза");
                    mess.Add("enter_bonus_code", "Введите бонус-код сюда");
                    mess.Add("activate", "Активировать");
                    mess.Add("settings", "Настройки");
                    mess.Add("activate_title", "Активация бонус-кода");
                    mess.Add("activate_text", "С помощью данного окна можно активировать различные бонусы."
                        + "\n<color='gray'>Бонус-код выдается за участие в различных конкурсах</color> которые мы проводим в нашей группе ВКонтакте.");
                    mess.Add("recovery_buy", "Восст. покупки");
                    mess.Add("change_nick", "Сменить ник");
                    mess.Add("save/load", "Сохранить/Загрузить");
                    mess.Add("save", "Сохранить");
                    mess.Add("load", "Загрузить");
                    mess.Add("save/load_desc", "Здесь вы можете сохранить весь ваш прогресс чтобы не потерять его."
                        + "\nПо всем вопросам пишите в нашу тех. поддержку: feedback@studio.example");
                    mess.Add("play_title", "Выбор режима");
                    mess.Add("singleplayer", "Одиночная игра");
                    mess.Add("multiplayer", "Игра с друзьями");
                    mess.Add("garage", "Гараж");
                    mess.Add("change_nick_title", "Смена ника");
                    mess.Add("change_nick_placeholder", "Введите свой новый ник");
                    mess.Add("use_default_nick", "Использовать стандартный ник");
                    mess.Add("change_nick_desc", "Внимание: длина ника должна быть не меньше 3 и не больше 10 символов.");
                    mess.Add("play", "Играть");
                    mess.Add("enter2", "Войти");
                    mess.Add("quality_desc", "Эта функция понижает качество графики, чтобы увеличить производительность игры на устройстве");
                    mess.Add("warning_rewrite_code", "Данный код уже был использован");
                    mess.Add("warning_none_db_code", "Данного кода не существует");
                    mess.Add("unknown_error", "Неопознанная ошибка (Обратитесь к разработчику).");
                    mess.Add("you_will_be_credited", "Вам начислено");
                    mess.Add("money", "Монет");
                    mess.Add("you_activate_the_machine", "Вам активирована машина");
                    mess.Add("error_4", "Ошибка №4 (Обратитесь к разработчику).");
                    mess.Add("for", "Для");
                    mess.Add("car", "Автомобиль");
                    mess.Add("cara", "Автомобиля");
                    mess.Add("activated", "Активировано");
                    // A key with an unusual name such as "carcycle" is still an ordinary string
                    // key and must be matched exactly.
                    mess.Add("carcycle", "Автомобіль");
                    mess.Add("full_max", "Полный комплект");
                    mess.Add("transmission_max", "Максимальная трансмиссия");
                    mess.Add("power_max", "Максимальная мощность");
                    mess.Add("brake_max", "Максимальные тормоза");
                    mess.Add("tuningbody_max", "Максимальный внешний тюнинг");
                    mess.Add("wheel_max", "Максимальные колеса");
                    mess.Add("rope_max", "Максимальная лебедка");
                    mess.Add("last_saved", "Последнее сохранение");
                    mess.Add("select_car", "Выбор машины");
                    mess.Add("select_bonus", "Выбор бонуса");
                    mess.Add("select_car2", "Выберите автомобиль");
                    mess.Add("list_serverbtn", "Список комнат");
                    mess.Add("friend_gamebtn", "Игра с друзьями");
                    mess.Add("random_game", "Случайная игра");
                    mess.Add("connect", "Подключиться");
                    mess.Add("name", "Название");
                    mess.Add("players", "Игроков");
                    mess.Add("map", "Карта");
                    mess.Add("desc_friend_games", "С помощью даного окна вы можете играть в одной комнате с вашими друзьями.");
                    mess.Add("DescPrivate", "Кнопка \"приватная комната\" доступна только при активации премиум аккаунта.");
                    mess.Add("create", "Создать");
                    mess.Add("name_server", "Название комнаты");
                    mess.Add("private_server", "Приватная комната");
                    mess.Add("back", "Назад");
                    mess.Add("bonus0", "к доходу");
                    mess.Add("bonus1", "к мощности двигателя автомобиля");
                    mess.Add("bonus2", "к обьему топливного бака");
                    mess.Add("bonus3", "к проходимости");
                    mess.Add("you_are_sure", "Вы уверены что хотите купить бонус");
                    mess.Add("bonus0_title", "+5% к доходу");
                    mess.Add("bonus1_title", "+5% к мощности");
                    mess.Add("bonus2_title", "+15% к емкости бака");
                    mess.Add("bonus3_title", "+7% к проходимости");
                    mess.Add("select_map", "Выбор карты");
                    mess.Add("multiplayer_title", "По сети");
                    mess.Add("close", "Закрыть");
                    mess.Add("photon_error_0", "Ошибка: Не удается создать комнату (комната с данным названием уже создана)");
                    mess.Add("photon_error_1", "Ошибка: Не удается присоединиться к комнате");
                    mess.Add("photon_error_1_2", "Комната переполнена или имеет неверное имя");
                    mess.Add("photon_error_2", "Ошибка подключения");
                    mess.Add("photon_ccu_max", "Сервер переполнен. Извините за неудобства.");
                    mess.Add("on_disconnected_from_photon", "Вы отключены от сервера");
                    mess.Add("reconnect_text", "Вы были отключены от сервера, скорее всего у вас слабый/отсуствует интернет.");
                    mess.Add("ConnectingToNameServer", "Подключение к серверам");
                    mess.Add("PeerCreated", "Ошибка подключения");
                    mess.Add("Authenticating", "Синхронизация");
                    mess.Add("ConnectingToMasterserver", "Подключение к серверам");
                    mess.Add("ConnectedToMaster", "Готов к работе");
                    mess.Add("ConnectingToGameserver", "Подключение к игровой комнате");
                    mess.Add("Joining", "Вход");
                    mess.Add("Joined", "Вы подключены");
                    mess.Add("servers_create", "Комнат создано");
                    mess.Add("ping", "Пинг");
                    mess.Add("play_go", "Играть");
                    mess.Add("next", "Далее");
                    mess.Add("ms", "мс.");
                    mess.Add("please_update_game", "Для игры в режиме по сети вам нужно обновить игру.");
                    mess.Add("curr_version", "Текущая версия");
                    mess.Add("actual_version", "Доступная версия");
                    mess.Add("not_internet", "Для игры в режиме по сети вам нужно включить интернет.");
                    mess.Add("update_win_title", "Ура, обновление!");
                    mess.Add("update_win_download", "Скачать обновление");
                    mess.Add("version", "Версия");
                    mess.Add("critical_update", "Критичное обновление");
                    mess.Add("critical_update_text", "Мы настоятельно рекомендуем вам обновить вашу игру т.к. текущее обновление является крайне не стабильным");
                    mess.Add("context_update", "На ваше устройство вышла новая версия игры");
                    // Only the heading key differs from case 0 here. The body under "faq_text"
                    // below is built from the same six literals as in case 0.
                    mess.Add("faq", "Часті запитання");
                    mess.Add("faq_text", "\n Премиум-аккаунт покупается лишь один раз!" +
                        "\n\nДля чего нужен премиум аккаунт?" +
                        "\nОтвет: " +
                        "\n-Добавляет количество получаемой прибыли на +5% " +
                        "\n-Выделяет определенным цветом ник игрока " +
                        "\n-Дает возможность создания приватной комнаты для игры с друзьями.");
                    mess.Add("change_colornick", "Изменить цвет ника");
                    mess.Add("change_gos_nomer", "Изменить гос. номер");
                    mess.Add("bonus", "Бонус");
                    mess.Add("1pc.", "1 шт.");
                    mess.Add("buy", "Купить");
                    mess.Add("select_color_nick_title", "Выбор цвета ника");
                    mess.Add("change", "Сменить");
                    mess.Add("monet_shop", "Игровой\nмагазин");
                    mess.Add("buy_monets", "Покупка\nмонет");
                    mess.Add("change_gos_nomer_title", "Сменить гос. номер");
                    mess.Add("loading", "Загрузка");
                    mess.Add("stopped", "остановлено");
                    mess.Add("buffer", "Загрузка:");
                    mess.Add("next2", "Следующая");
                    mess.Add("previous", "Предыдущая");
                    mess.Add("unknown", "Нажмите 'Play'");
                    mess.Add("type_gryz", "Тип груза");
                    mess.Add("award_gryz", "Награда за выполнение");
                    mess.Add("time_gryz", "Время на выполнение");
                    mess.Add("mass_gryz", "Масса груза");
                    mess.Add("minute", "Минут");
                    mess.Add("kg", "Кг");
                    mess.Add("none_with_pricep", "Взять груз");
                    mess.Add("with_pricep", "С прицепом");
                    mess.Add("you_cancel_mission", "Вы отменили задание");
                    mess.Add("time_is_over", "Время закончилось");
                    mess.Add("credited_with", "Начислено");
                    mess.Add("music_to_play", "Музыка заиграет после выхода из режима паузы");
                    mess.Add("all2", "Всего");
                    mess.Add("in_round", "За раунд");
                    mess.Add("donate_title", "Спасибо за поддержку!");
                    mess.Add("donate_text", "Вам начислено:");
                    mess.Add("monet", "монет");
                    mess.Add("none_money", "К сожалению у вас недостаточно монет.");
                    mess.Add("yes_money", "Хотите больше монет?");
                    mess.Add("buy_success", "Товар успешно куплен!");
                    mess.Add("donate_car_buy", "Вы получили");
                    mess.Add("everyday_title", "Вы получаете ежедневный бонус!");
                    mess.Add("everyday_title2", "Заходи каждый день и получай бонусы!");
                    mess.Add("everyday_get", "Забрать награду");
                    mess.Add("new_level", "Новый уровень");
                    mess.Add("auto_select_graphics", "Подобрать параметры графики");
                    mess.Add("info_player_title", "Информация об игроке");
                    mess.Add("level", "Уровень");
                    mess.Add("zarabotano", "Заработано за раунд");
                    mess.Add("ver_game", "Версия игры");
                    mess.Add("load_data_success_title", "Данные загружены успешно!");
                    mess.Add("load_data_success_text", "Сохраненые ранее данные успешно загружены!");
                    mess.Add("load_data_success_error", "Ошибка загрузки сохраненных данных\nПопробуйте еще раз");
                    mess.Add("save_win_title", "Ваши сохраненные данные");
                    mess.Add("save_data_success_title", "Данные сохранены успешно!");
                    mess.Add("save_data_success_text", "Данные успешно сохранены на самом надежном сервере!");
                    mess.Add("save_data_success_error", "Ошибка сохранения данных\nПопробуйте еще раз");
                    mess.Add("repair", "Ремонт");
                    mess.Add("min.", "мин.");
                    mess.Add("sec.", "сек.");
                    mess.Add("repair_player_help", "Вам помогли отремонтировать машину");
                    mess.Add("repair_ok", "Машина отремонтирована");
                    mess.Add("help_driver", "Помочь водителю");
                    mess.Add("help_fuel", "Помочь и заправить");
                    mess.Add("help_fuel_desc", "При нажатии данной клавишы вы передадите 1/3 своего бензина нуждающийся машине");
                    mess.Add("help_fuel_small", "У вас слишком низкий запас топлива, чтобы делиться им");
                    mess.Add("fuel_player_help", "Вам помогли заправить машину");
                    mess.Add("please_wait", "Пожалуйста, подождите");
                    mess.Add("connect_room", "Подключение к комнате");
                    mess.Add("please_on_player_vol", "Для переговоров вам нужно включить звук других игроков в окне паузы");
                    mess.Add("OnPhotonPlayerDisconnected1", "Игрок");
                    mess.Add("OnPhotonPlayerDisconnected2", "отключился");
                    mess.Add("OnPhotonPlayerConnected1", "подключился");
                    mess.Add("not_found_beep", "К сожалению у вас не куплен гудок");
                    mess.Add("none_timer", "Без времени");
                    mess.Add("none_ethernet", "Упс, похоже у вас нету интернета, попробуйте включить его и нажать кнопку снова");
                    mess.Add("old_version", "Вы используете старую версию игры. Для игры по сети вы должны обновить игру.");
                    mess.Add("list_update", "Список изменений");
                    mess.Add("none_select_car", "Для продолжения выберите машину");
                    mess.Add("money_subsc", "Вам начислено 2000 монет, за подписку на нашу группу. Спасибо!");
                    mess.Add("subscribe", "Подпишись");
                    mess.Add("and_give", "И получи");
                    mess.Add("not_engine_start", "Невозможно завести двигатель в данный момент");
                    mess.Add("not_respawn_repair", "Невозможно вернуться, так как у вас сломан автомобиль");
                    mess.Add("repair_help_win", "Нажатая вами клавиша позволяет немедленно начать ремонтировать ваш автомобиль");
                    mess.Add("kick_you_text", "Вы кикнуты с данного сервера администрацией игры\nDirt On Tires 2: Village");
                    mess.Add("chatmute_you_text", "Вам заблокирована возможность писать в чате администрацией игры\nDirt On Tires 2: Village");
                    mess.Add("voicemute_you_text", "Вам заблокирована голосовая связь администрацией игры\nDirt On Tires 2: Village");
                    mess.Add("not_ethernet_main", "Упс, похоже у вас выключен интернет, попробуйте включить его и нажать эту кнопку еще раз!");
                    mess.Add("connect_account_main", "Подключение аккаунта");
                    mess.Add("banned_text_main", "Вас забанили в игре на 24 часа, за неоднократные нарушения."
                        + "\nТех. поддержка Prinotor Games: feedback@studio.example");
                    mess.Add("add_friend", "Добавить в друзья");
                    mess.Add("room", "Комната");
                    mess.Add("friends_online", "Друзей онлайн");
                    mess.Add("friends_loading", "Загрузка списка друзей...");
                    mess.Add("player_added", "Игрок добавлен вам в друзья");
                    mess.Add("player_no_added", "Этого игрока не удалось добавить в друзья, попробуйте позже");
                    mess.Add("player_deleted", "Игрок удален из друзей");
                    mess.Add("player_no_deleted", "Этого игрока не удалось удалить из друзей, попробуйте позже");
                    mess.Add("player_already_friends", "Этот игрок уже состоит у вас в друзьях");
                    mess.Add("accept_connect_to_player", "Желаете ли вы подключиться к этому игроку?");
                    mess.Add("accept_delete_friend", "Вы желаете удалить этого друга?");
                    mess.Add("err_delete_friend", "Не вдалося видалити друга, спробуйте пізніше");
                    mess.Add("delete", "Удалить");
                    mess.Add("help_repair_desc", "При нажатии данной клавишы вы поможете отремонтировать нуждающуюся машину (это бесплатно)");
                    mess.Add("chat", "Чат");
                    mess.Add("actions", "Действия");
                    mess.Add("about_us", "О нас");
                    mess.Add("our_contacts", "Наши контакты");
                    mess.Add("about_us_text", "Над игрой работала:\nКоманда разработчиков \n<color=\"orange\">\"Prinotor Games\"</color>");
                    mess.Add("none_fuel_toast", "У вас закончился бензин");
                    mess.Add("in_menu", "В меню");
                    mess.Add("next_checkpoint", "Чекпоинт изменился");
                    mess.Add("rope_not_length", "Не хватает длины лебедки");
                    mess.Add("rope_cant_select", "Нельзя выбрать этот обьект");
                    mess.Add("rope_cant_yourself", "Нельзя выбрать самого себя");
                    mess.Add("rope_clamp_not_withstand", "Крепления не выдержали");
                    mess.Add("monet0", "Начинающий");
                    mess.Add("monet1", "Эконом");
                    mess.Add("monet2", "Бомжор");
                    mess.Add("monet3", "Бизнесмен");
                    mess.Add("monet4", "Магнат");
                    mess.Add("monet5", "Миллионер");
                    mess.Add("ls_tuningcar", "Тюнинг");
                    mess.Add("ls_buy", "Купить");
                    mess.Add("ls_up", "Улучшить");
                    mess.Add("ls_edit", "Изменить");
                    mess.Add("ls_update", "Установить");
                    mess.Add("ls_check", "Установлен");
                    mess.Add("ls_required", "Требуется");
                    mess.Add("ls_level", "Уровень");
                    mess.Add("ls_Body", "Кузов");
                    mess.Add("ls_Transmission", "Трансмиссия");
                    mess.Add("ls_Brake", "Тормоз");
                    mess.Add("ls_Rope", "Лебедка");
                    mess.Add("ls_Engine", "Двигатель");
                    mess.Add("ls_Suspention", "- Жесткость +");
                    mess.Add("ls_Lift", "- Высота +");
                    mess.Add("ls_Beep", "Гудок");
                    mess.Add("ls_Toner", "Тонировка");
                    mess.Add("ls_buydonate", "Купить За Деньги");
                    mess.Add("ls_wh1", "Дорожные");
                    mess.Add("ls_wh2", "Тракторные");
                    mess.Add("ls_wh3", "Грязевые");
                    mess.Add("ls_wh4", "Болотные");
                    mess.Add("ls_wh5", "Цепи");
                    mess.Add("ls_max", "Максимум");

                    // From this point the order of keys differs from case 0. Order does not matter
                    // for lookups, because a Hashtable finds entries by key, not by position.
                    mess.Add("cancel", "Відміна");

                    mess.Add("friendlist", "Список друзів");
                    mess.Add("none_friends", "Немає друзів для показу");
                    mess.Add("nick", "Ім'я користувача");
                    mess.Add("status", "Статус");
                    mess.Add("action", "Дії");

                    mess.Add("friends", "Друзі");
                    mess.Add("clans", "Клани");
                    mess.Add("socials", "Соціальні");
                    mess.Add("count_friend", "Всього друзів");
                    mess.Add("in_online", "В онлайні");
                    mess.Add("profile_title", "Профіль гравця");
                    mess.Add("select_avatar", "Виберіть аватар");
                    mess.Add("nick_change_success", "Псевдонім змінено успішно");
                    mess.Add("nick_color_success", "Колір ника змінений успішно");
                    mess.Add("price", "Ціна");
                    mess.Add("change_color", "Змінити колір");
                    mess.Add("change_avatar", "Змінити аватар");
                    mess.Add("change_gosnomer", "Держ. номер змінено успішно");
                    mess.Add("change_avatar_success", "Аватар змінено успішно");

                    // This case adds "timeout" and "timeout_mp" but skips the group of clan list
                    // and clan creation keys that case 0 adds before them.
                    mess.Add("timeout", "Похоже на вашем устройстве отсутствует интернет, без интернета вам будет не доступен некоторый функционал");
                    mess.Add("timeout_mp", "Похоже на вашем устройстве отсутствует интернет, без интернета вам не доступна игра по сети");
                    // Only the second price key is added. Reading "price_create_clan" returns null
                    // while this index is active.
                    mess.Add("price_create_clan2", "Списано 1 000 000 монет за створення клану");
                    mess.Add("name_length", "Назва клану має містити від 3 до 12 символів");
                    mess.Add("tag_length", "Тег має містити від 2 до 4 символів");
                    mess.Add("none_logo", "Не вибрано емблему клану");
                    mess.Add("slogan_length", "Девіз має містити від 4 до 35 символів");
                    mess.Add("desc_length", "Опис має містити від 10 до 100 символів");
                    mess.Add("deleted_clan", "Ваш клан успішно видалено");
                    mess.Add("bonus_buy_ok", "Вибраний бонус успішно куплено");
                    mess.Add("clan_scores_none", "На жаль, у вас недостатньо балів клану");
                    mess.Add("joined_clan", "Ви вступили до клану");
                    mess.Add("you_invite_clan", "Вас запросили до клану");
                    mess.Add("removed_member", "Гравця виключено з клану");
                    mess.Add("none_buy", "Не куплено");
                    mess.Add("leaved_clan", "Ви вийшли з клану");
                    // Added here as in case 0, so both bonus-source labels resolve under index 1.
                    mess.Add("za_bonus", "За личный бонус");
                    mess.Add("za_clanbonus", "За клан-бонус");
                    mess.Add("player_vote", "Пропонує вигнати");
                    mess.Add("you_kick", "Більшість гравців проголосувала за те, щоб вигнати вас.");
                    mess.Add("dont_kick", "Не можна так часто починати голосування за вигнання!");
                    mess.Add("dont_kick2", "Не можна так часто виганяти цього гравця!");
                    // "kiks2" is added but "kick" is not, so the two names do not both resolve in
                    // this case.
                    mess.Add("kiks2", "Кикнут с комнаты");
                    // Ends case 1. The table now holds only case 1's keys, because the clear
                    // removed every key added under any other index.
                    break;
                }
            // Index 2, used for an English system language and as the fallback for every other
            // one. It follows case 1's key sequence, so the same keys that are absent under index
            // 1 also read as null here, "kick" and "create_clan" among them.
            case 2:
                {
                    mess.Add("lang", "English");
                    mess.Add("lang.", "En.");
                    mess.Add("language", "Language");
                    mess.Add("error", "Error");
                    // The title text here matches cases 0 and 1, so a language switch leaves it
                    // unchanged.
                    mess.Add("game_name", "Dirt On Tires");
                    mess.Add("car_0", "NIVA 2121");
                    mess.Add("car_1", "UAZ Hunter");
                    mess.Add("car_2", "UAZ 469");
                    mess.Add("car_3", "UAZ 452D");
                    mess.Add("car_4", "UAZ 452");
                    mess.Add("car_5", "GAZ 3302");
                    mess.Add("car_6", "UAZ Patriot");
                    mess.Add("car_7", "ZIS 6");
                    mess.Add("car_8", "Dakar");
                    mess.Add("car_9", "ZIL 130");
                    mess.Add("car_10", "KamAZ 6520");
                    mess.Add("car_11", "Ural");
                    mess.Add("map_0", "First village");
                    mess.Add("map_1", "Abandoned village");
                    mess.Add("gryz_0", "Transporting logs");
                    mess.Add("gryz_1", "Transporting boxes");
                    mess.Add("gryz_2", "Transporting fuel barrels");
                    mess.Add("gryz_3", "Transporting vegetables");
                    mess.Add("gryz_4", "Transporting wheat");
                    mess.Add("gryz_5", "Transporting people");
                    mess.Add("gryz_6", "Transporting gravel");
                    mess.Add("gryz_7", "Transporting fuel");
                    mess.Add("gryz_8", "Transporting piles");
                    // The text for this key matches cases 0 and 1, so the unit suffix does not
                    // change with the language.
                    mess.Add("m", "м.");
                    mess.Add("сongratulations", "Congrats!");
                    mess.Add("new_up_level", "New level");
                    mess.Add("an_achievement", "Achievement unlocked");
                    mess.Add("achiv_title", "Achievements");
                    mess.Add("done", "Done");
                    mess.Add("achiv_1", "Buy a vehicle");
                    mess.Add("achiv_1_desc", "Buy a new SUV");
                    mess.Add("achiv_2", "First task");
                    mess.Add("achiv_2_desc", "Successfully complete the first task");
                    mess.Add("achiv_3", "First coin");
                    mess.Add("achiv_3_1", "Loaded");
                    mess.Add("achiv_3_2", "Stable income");
                    mess.Add("achiv_3_3", "Businessman");
                    mess.Add("achiv_3_4", "Millionaire");
                    mess.Add("achiv_3_5", "Billionaire");
                    mess.Add("achiv_3_desc", "Collect");
                    mess.Add("achiv_3_desc_2", "coins");
                    mess.Add("achiv_4", "Researcher");
                    mess.Add("achiv_4_desc", "Find 5 secret places");
                    mess.Add("achiv_5", "Transporter");
                    mess.Add("achiv_5_desc", "Buy your first truck");
                    mess.Add("achiv_6", "First words");
                    mess.Add("achiv_6_desc", "Write your first chat message");
                    mess.Add("achiv_7", "Collector");
                    mess.Add("achiv_7_desc", "Buy all vehicles");
                    mess.Add("achiv_8", "V.I.P.");
                    mess.Add("achiv_8_desc", "Activate Premium Subscription");
                    mess.Add("achiv_9", "Backer");
                    mess.Add("achiv_9_desc", "Make a real currency purchase");
                    mess.Add("achiv_10", "Novice");
                    mess.Add("achiv_10_1", "Apprentice");
                    mess.Add("achiv_10_2", "Adept");
                    mess.Add("achiv_10_3", "Seasoned");
                    mess.Add("achiv_10_4", "Professional");
                    mess.Add("achiv_10_5", "Expert");
                    mess.Add("achiv_10_6", "Master");
                    mess.Add("achiv_10_7", "Guru");
                    mess.Add("achiv_10_8", "Trucker");
                    mess.Add("achiv_10_9", "Master Yoda");
                    mess.Add("achiv_10_desc", "Perform");
                    // The tier titles above and this two-part description use the same keys as
                    // case 0. Code that builds achievement text from these keys therefore works
                    // under either index.
                    mess.Add("achiv_10_desc_2", "drivings");
                    mess.Add("achiv_11", "Active figure");
                    mess.Add("achiv_11_desc", "Activate your first bonus code");
                    mess.Add("achiv_12", "Immortal");
                    mess.Add("achiv_12_desc", "Make your first save");
                    mess.Add("achiv_13", "All-terrain");
                    mess.Add("achiv_13_desc", "Buy tracks for any vehicle");
                    mess.Add("achiv_14", "Pioneer");
                    mess.Add("achiv_14_desc", "Be the first to transfer the cargo in a multiplayer mode");
                    mess.Add("achiv_15", "Pocket money");
                    mess.Add("achiv_15_1", "New consumables");
                    mess.Add("achiv_15_2", "Serious purchase");
                    mess.Add("achiv_15_3", "Investment");
                    mess.Add("achiv_15_4", "All in");
                    mess.Add("achiv_15_desc", "Spend");
                    mess.Add("achiv_15_desc_2", "coins overall");
                    mess.Add("achiv_16", "Going outside");
                    mess.Add("achiv_16_desc", "Enter the multiplayer mode at least once");
                    mess.Add("achiv_17", "Diver");
                    mess.Add("achiv_17_desc", "Drive into water");
                    mess.Add("achiv_18", "Bot");
                    mess.Add("achiv_18_1", "Passerby");
                    mess.Add("achiv_18_2", "Guest");
                    mess.Add("achiv_18_3", "Llama");
                    mess.Add("achiv_18_4", "Noob");
                    mess.Add("achiv_18_5", "Player");
                    mess.Add("achiv_18_6", "Regular");
                    mess.Add("achiv_18_7", "Persistent player");
                    mess.Add("achiv_18_desc", "Enter the game");
                    mess.Add("achiv_18_desc_2", "times");
                    mess.Add("achiv_19", "Insomnia");
                    mess.Add("achiv_19_desc", "Spend at least 5 in-game days on the map");
                    mess.Add("achiv_20", "Pimped up ride");
                    mess.Add("achiv_20_desc", "Get all upgrades for one of your vehicles");
                    mess.Add("achiv_21", "Monster");
                    mess.Add("achiv_21_desc", "Raise your vehicle to the maximum height");
                    mess.Add("achiv_22", "Hardcore");
                    mess.Add("achiv_22_desc", "Drive the load without using the winch");
                    mess.Add("achiv_23", "9 lives");
                    mess.Add("achiv_23_desc", "Get out of the water with a stopped engine");
                    mess.Add("achiv_23_desc_2", "times");
                    // Here "coin" and "monet" hold the same text, while "money" stays capitalised.
                    mess.Add("coin", "coins");
                    mess.Add("volume", "Sound");
                    mess.Add("vibrate", "Vibrate");
                    mess.Add("control", "Controls");
                    mess.Add("on.", "On.");
                    mess.Add("off.", "Off.");
                    mess.Add("control_0", "Arrows");
                    mess.Add("control_1", "Wheel");
                    mess.Add("control_2", "Accelerometer");
                    mess.Add("load_scene", "Loading");
                    mess.Add("guest", "Guest");
                    mess.Add("information", "Information");
                    mess.Add("attention", "Attention");
                    mess.Add("e_nick_length", "Nickname must be between 3 and 10 characters long");
                    mess.Add("server_length", "Room name must be between 3 and 10 characters long");
                    mess.Add("error_enter_mission", "Your vehicle type does not support this cargo");
                    mess.Add("enter_bonus_code", "Enter the bonus code here");
                    mess.Add("activate", "Activate");
                    mess.Add("settings", "Settings");
                    mess.Add("activate_title", "Bonus code activation");
                    mess.Add("activate_text", "You can activate various bonuses in this window."
                        + "\n<color='gray'>The bonus codes are issued for participation in various competitions,</color> which are being held in our VKontakte group.");
                    mess.Add("recovery_buy", "Recover purchase");
                    mess.Add("change_nick", "Change nickname");
                    mess.Add("save/load", "Save/Load");
                    mess.Add("save", "Save");
                    mess.Add("load", "Load");
                    mess.Add("save/load_desc", "Here you can save your progress so you do not lose it."
                        + "\nFor all questions please contact our technical support: feedback@studio.example");
                    mess.Add("play_title", "Select mode");
                    mess.Add("singleplayer", "Singleplayer");
                    mess.Add("multiplayer", "Multiplayer");
                    mess.Add("garage", "Garage");
                    mess.Add("change_nick_title", "Nickname change");
                    mess.Add("change_nick_placeholder", "Enter your new nickname");
                    mess.Add("use_default_nick", "Use default nickname");
                    mess.Add("change_nick_desc", "Attention: Nickname must be between 3 and 10 characters long.");
                    mess.Add("play", "Play");
                    mess.Add("enter2", "Enter");
                    mess.Add("quality_desc", "This feature lowers graphics quality to increase the game performance on the device");
                    mess.Add("warning_rewrite_code", "This code has already been used");
                    mess.Add("warning_none_db_code", "The code was not recognized");
                    mess.Add("unknown_error", "An unidentified error (contact the developer).");
                    mess.Add("you_will_be_credited", "You have been granted");
                    mess.Add("money", "Coins");
                    mess.Add("you_activate_the_machine", "A vehicle has been unlocked");
                    mess.Add("error_4", "Error #4 (contact the developer).");
                    mess.Add("for", "For");
                    mess.Add("car", "Car");
                    // "car" and "cara" hold the same text in this case, although they differ in
                    // cases 0 and 1.
                    mess.Add("cara", "Car");
                    mess.Add("activated", "Activated");
                    mess.Add("carcycle", "Vehicle");
                    mess.Add("full_max", "Full set");
                    mess.Add("transmission_max", "Max transmission");
                    mess.Add("power_max", "Max power");
                    mess.Add("brake_max", "Max brakes");
                    mess.Add("tuningbody_max", "Max body");
                    mess.Add("wheel_max", "Max wheels");
                    mess.Add("rope_max", "Max winch");
                    mess.Add("last_saved", "Last saved");
                    mess.Add("select_car", "Car select");
                    mess.Add("select_bonus", "Bonus select");
                    mess.Add("select_car2", "Select vehicle");
                    mess.Add("list_serverbtn", "Room list");
                    mess.Add("friend_gamebtn", "Play with friends");
                    mess.Add("random_game", "Random game");
                    mess.Add("connect", "Connect");
                    mess.Add("name", "Name");
                    mess.Add("players", "Players");
                    mess.Add("map", "Map");
                    mess.Add("desc_friend_games", "This menu allows you to play in one room with your friends.");
                    // Escaped quotes put quotation marks around the button name in the stored
                    // text.
                    mess.Add("DescPrivate", "\"Private room\" button is only available with Premium Subscription.");
                    mess.Add("create", "Create");
                    mess.Add("name_server", "Room name");
                    mess.Add("private_server", "Private room");
                    mess.Add("back", "Back");
                    mess.Add("bonus0", "to income");
                    mess.Add("bonus1", "to engine power");
                    mess.Add("bonus2", "to tank capacity");
                    mess.Add("bonus3", "to passability");
                    mess.Add("you_are_sure", "Are you sure you want to buy this bonus");
                    mess.Add("bonus0_title", "+5% income");
                    mess.Add("bonus1_title", "+5% engine power");
                    mess.Add("bonus2_title", "+15% tank capacity");
                    mess.Add("bonus3_title", "+7% terrain passability");
                    mess.Add("select_map", "Map select");
                    mess.Add("multiplayer_title", "Multiplayer");
                    mess.Add("close", "Close");
                    mess.Add("photon_error_0", "Error: Could not create room (room with this name already exists)");
                    mess.Add("photon_error_1", "Error: Could not join the room");
                    mess.Add("photon_error_1_2", "Room is full or has an invalid name");
                    mess.Add("photon_error_2", "Connection error");
                    mess.Add("photon_ccu_max", "The server is full. Sorry for the inconvenience.");
                    mess.Add("on_disconnected_from_photon", "Disconnected from the server");
                    mess.Add("reconnect_text", "You have been disconnected from the server, most likely because you have weak/no internet connection.");
                    mess.Add("ConnectingToNameServer", "Connecting to server");
                    mess.Add("PeerCreated", "Connection error");
                    mess.Add("Authenticating", "Synchronization");
                    mess.Add("ConnectingToMasterserver", "Connecting to servers");
                    mess.Add("ConnectedToMaster", "Ready for work");
                    mess.Add("ConnectingToGameserver", "Connecting to the room");
                    mess.Add("Joining", "Joining");
                    mess.Add("Joined", "Joined");
                    mess.Add("servers_create", "Rooms created");
                    mess.Add("ping", "Ping");
                    mess.Add("play_go", "Play");
                    mess.Add("next", "Next");
                    mess.Add("ms", "ms.");
                    mess.Add("please_update_game", "Please update the game to play online.");
                    mess.Add("curr_version", "Current version");
                    mess.Add("actual_version", "Last version");
                    mess.Add("not_internet", "Turn on internet connection to play online.");
                    mess.Add("update_win_title", "Update available!");
                    mess.Add("update_win_download", "Download update");
                    mess.Add("version", "Version");
                    mess.Add("critical_update", "Critical update");
                    mess.Add("critical_update_text", "We strongly recommend that you update the game. The version you use now may contain critical errors.");
                    mess.Add("context_update", "A new version of the game is available for your device");
                    mess.Add("faq", "FAQ");
                    // The six concatenated literals have their continuation lines indented further
                    // than in the other cases. Indentation outside the quotes does not change the
                    // string.
                    mess.Add("faq_text", "\n Premium account is purchased only once!" +
                                "\n\nWhy do I need a premium account?" +
                                "\nAnswer: " +
                                "\n-Increases the amount of income received by +5% " +
                                "\n-Changes the player's nickname color " +
                                "\n-Enables the creation of a private multiplayer rooms for playing with friends.");
                    mess.Add("change_colornick", "Change nickname color");
                    mess.Add("change_gos_nomer", "Change license number");
                    mess.Add("bonus", "Bonus");
                    // Keys ending in a period, like "1pc." and "min.", must be looked up with that
                    // period.
                    mess.Add("1pc.", "1 pc.");
                    mess.Add("buy", "Buy");
                    mess.Add("select_color_nick_title", "Nickname color");
                    mess.Add("change", "Change");
                    mess.Add("monet_shop", "Game\nstore");
                    mess.Add("buy_monets", "Buy\ncoins");
                    mess.Add("change_gos_nomer_title", "License number");
                    mess.Add("loading", "Loading");
                    mess.Add("stopped", "Stopped");
                    mess.Add("buffer", "Loading:");
                    mess.Add("next2", "Next");
                    mess.Add("previous", "Previous");
                    mess.Add("unknown", "Press 'Play'");
                    mess.Add("type_gryz", "Cargo type");
                    mess.Add("award_gryz", "Reward");
                    mess.Add("time_gryz", "Time to complete");
                    mess.Add("mass_gryz", "Cargo weight");
                    mess.Add("minute", "Minutes");
                    mess.Add("kg", "Kg");
                    mess.Add("none_with_pricep", "Take cargo");
                    mess.Add("with_pricep", "With trailer");
                    mess.Add("you_cancel_mission", "You have cancelled the mission");
                    mess.Add("time_is_over", "Time is up");
                    mess.Add("credited_with", "Received");
                    mess.Add("music_to_play", "Music will play after exiting the pause mode");
                    mess.Add("all2", "Overall");
                    mess.Add("in_round", "Per round");
                    mess.Add("donate_title", "Thanks for the support!");
                    mess.Add("donate_text", "You have received:");
                    mess.Add("monet", "coins");
                    mess.Add("none_money", "Unfortunately, you do not have enough coins.");
                    mess.Add("yes_money", "Would you like more coins?");
                    mess.Add("buy_success", "Purchase complete!");
                    mess.Add("donate_car_buy", "You have received");
                    mess.Add("everyday_title", "You will receive a daily bonus!");
                    mess.Add("everyday_title2", "Visit every day to get more bonuses!");
                    mess.Add("everyday_get", "Get reward");
                    mess.Add("new_level", "New level");
                    mess.Add("auto_select_graphics", "Autoselect graphics settings");
                    mess.Add("info_player_title", "Player info");
                    mess.Add("level", "Level");
                    mess.Add("zarabotano", "Earned per round");
                    mess.Add("ver_game", "Game version");
                    mess.Add("load_data_success_title", "Data loaded successfully!");
                    mess.Add("load_data_success_text", "Previously saved data was successfully loaded!");
                    mess.Add("load_data_success_error", "Error loading saved data\nTry again");
                    mess.Add("save_win_title", "Your saved data");
                    mess.Add("save_data_success_title", "Data saved successfully!");
                    mess.Add("save_data_success_text", "Your data has been saved on a secure server!");
                    mess.Add("save_data_success_error", "Data save error\nTry again");
                    mess.Add("repair", "Repair");
                    mess.Add("min.", "min.");
                    mess.Add("sec.", "s.");
                    mess.Add("repair_player_help", "You have been helped with repairs");
                    mess.Add("repair_ok", "Vehicle repaired");
                    mess.Add("help_driver", "Help the driver");
                    mess.Add("help_fuel", "Help and give fuel");
                    mess.Add("help_fuel_desc", "You will transfer 1/3 of your fuel to the vehicle in need");
                    mess.Add("help_fuel_small", "Your fuel level is too low to share");
                    mess.Add("fuel_player_help", "You have been given fuel");
                    mess.Add("please_wait", "Please wait");
                    mess.Add("connect_room", "Connecting to room");
                    mess.Add("please_on_player_vol", "Other players need to turn on sound in the pause window to start talking");
                    mess.Add("OnPhotonPlayerDisconnected1", "Player");
                    mess.Add("OnPhotonPlayerDisconnected2", "has disconnected");
                    mess.Add("OnPhotonPlayerConnected1", "has connected");
                    mess.Add("not_found_beep", "You have not purchased a horn");
                    mess.Add("none_timer", "No timer");
                    mess.Add("none_ethernet", "Oops, it looks like you don't have Internet connection, try to go online and press the button again");
                    mess.Add("old_version", "You are using the old game version. To play multiplayer, you must update the game.");
                    mess.Add("list_update", "Update list");
                    mess.Add("none_select_car", "Choose vehicle to continue");
                    mess.Add("money_subsc", "You have been granted 2000 coins for subscribing to our group. Thank you!");
                    mess.Add("subscribe", "Subscribe");
                    mess.Add("and_give", "And get");
                    mess.Add("not_engine_start", "Can not start the engine at this time");
                    mess.Add("not_respawn_repair", "Can not return when vehicle is broken");
                    mess.Add("repair_help_win", "That button allows you to immediately start repairing your car");
                    // The value contains two spaces before "administration". The text is stored
                    // exactly as written.
                    mess.Add("kick_you_text", "You have been kicked from this server by the  administration\nDirt On Tires 2: Village");
                    mess.Add("chatmute_you_text", "Your chat has been blocked by administration\nDirt On Tires 2: Village");
                    mess.Add("voicemute_you_text", "You have been muted by the administration\nDirt On Tires 2: Village");
                    mess.Add("not_ethernet_main", "Oops, it looks like you don't have Internet connection, try to go online and press the button again!");
                    mess.Add("connect_account_main", "Account connection");
                    mess.Add("banned_text_main", "You were banned for 24 hours, for repeated rule violations."
                        + "\nPrinotor Games tech support: feedback@studio.example");
                    mess.Add("add_friend", "Add friend");
                    mess.Add("room", "Room");
                    mess.Add("friends_online", "Friends online");
                    mess.Add("friends_loading", "Loading friend list...");
                    mess.Add("player_added", "Player was added to friend list");
                    mess.Add("player_no_added", "Could not add player to friend list, please try again later.");
                    mess.Add("player_deleted", "Player removed from friend list");
                    mess.Add("player_no_deleted", "Could not remove player from friend list, please try again later");
                    mess.Add("player_already_friends", "This player is already in your friend list");
                    mess.Add("accept_connect_to_player", "Do you want to connect to this player?");
                    mess.Add("accept_delete_friend", "Do you want to remove this friend?");
                    mess.Add("err_delete_friend", "Could not remove the friend, try again later");
                    mess.Add("delete", "Remove");
                    mess.Add("help_repair_desc", "When you press this key, you will help repair the car in need (free of charge)");
                    mess.Add("chat", "Chat");
                    mess.Add("actions", "Actions");
                    mess.Add("about_us", "About");
                    mess.Add("our_contacts", "Contacts");
                    mess.Add("about_us_text", "Game developers:\nDeveloper team \n<color=\"orange\">\"Prinotor Games\"</color>");
                    mess.Add("none_fuel_toast", "You have ran out of fuel");
                    mess.Add("in_menu", "To menu");
                    mess.Add("next_checkpoint", "Checkpoint changed");
                    mess.Add("rope_not_length", "Not enough winch length");
                    mess.Add("rope_cant_select", "Can not select this object");
                    // The stored text begins with a lowercase letter, unlike its neighbours.
                    // Lookups return it unchanged.
                    mess.Add("rope_cant_yourself", "can not select yourself");
                    mess.Add("rope_clamp_not_withstand", "Mountings failed");
                    mess.Add("monet0", "Beginner");
                    mess.Add("monet1", "Economist");
                    mess.Add("monet2", "Richie");
                    mess.Add("monet3", "Businessman");
                    mess.Add("monet4", "Tycoon");
                    mess.Add("monet5", "Millionaire");
                    mess.Add("ls_tuningcar", "Tuning");
                    mess.Add("ls_buy", "Buy");
                    mess.Add("ls_up", "Upgrade");
                    mess.Add("ls_edit", "Change");
                    mess.Add("ls_update", "Install");
                    mess.Add("ls_check", "Installed");
                    mess.Add("ls_required", "Required");
                    mess.Add("ls_level", "Level");
                    mess.Add("ls_Body", "Body");
                    mess.Add("ls_Transmission", "Transmission");
                    mess.Add("ls_Brake", "Brake");
                    mess.Add("ls_Rope", "Winch");
                    mess.Add("ls_Engine", "Engine");
                    // The key keeps the spelling ls_Suspention used in the other cases, and the
                    // value shows the corrected word. Only the value differs between languages.
                    mess.Add("ls_Suspention", "- Suspension +");
                    mess.Add("ls_Lift", "- Height +");
                    mess.Add("ls_Beep", "Horn");
                    mess.Add("ls_Toner", "Tinting");
                    mess.Add("ls_buydonate", "Buy For Money");
                    mess.Add("ls_wh1", "Road");
                    mess.Add("ls_wh2", "Tractor");
                    mess.Add("ls_wh3", "Dirt");
                    mess.Add("ls_wh4", "Swamp");
                    mess.Add("ls_wh5", "Chain");
                    mess.Add("ls_max", "Maximum");

                    mess.Add("cancel", "Cancel");

                    mess.Add("friendlist", "Friend list");
                    mess.Add("none_friends", "No friends");
                    mess.Add("nick", "Nick");
                    mess.Add("status", "Status");
                    mess.Add("action", "Action");

                    mess.Add("friends", "Friends");
                    mess.Add("clans", "Clans");
                    mess.Add("socials", "Socials");
                    mess.Add("count_friend", "Total of friends");
                    mess.Add("in_online", "Online");
                    mess.Add("profile_title", "Profile");
                    mess.Add("select_avatar", "Select image");
                    mess.Add("nick_change_success", "Nickname changed successfully");
                    mess.Add("nick_color_success", "Nickname color changed successfully");
                    mess.Add("price", "Price");
                    mess.Add("change_color", "Change color");
                    mess.Add("change_avatar", "Change image");
                    mess.Add("change_gosnomer", "State number changed successfully");
                    mess.Add("change_avatar_success", "Image changed successfully");

                    // "timeout" and "timeout_mp" hold identical text under this index, whereas
                    // cases 0 and 1 give them different texts.
                    mess.Add("timeout", "There is no internet");
                    mess.Add("timeout_mp", "There is no internet");
                    // As in case 1, only "price_create_clan2" is added here. The number uses comma
                    // grouping within the text itself.
                    mess.Add("price_create_clan2", "1,000,000 coins have been charged for creating the clan");
                    mess.Add("name_length", "Clan name must be between 3 and 12 characters long");
                    mess.Add("tag_length", "Tag must be between 2 and 4 characters long");
                    mess.Add("none_logo", "No clan logo selected");
                    mess.Add("slogan_length", "Motto must be between 4 and 35 characters long");
                    mess.Add("desc_length", "Description must be between 10 and 100 characters long");
                    mess.Add("deleted_clan", "Your clan has been deleted successfully");
                    mess.Add("bonus_buy_ok", "The selected bonus has been bought successfully");
                    mess.Add("clan_scores_none", "Unfortunately, you do not have enough clan points");
                    mess.Add("joined_clan", "You have joined the clan");
                    mess.Add("you_invite_clan", "You have been invited to the clan");
                    mess.Add("removed_member", "Player removed from the clan");
                    mess.Add("none_buy", "Not bought");
                    mess.Add("leaved_clan", "You have left the clan");
                    mess.Add("za_bonus", "For the personal bonus");
                    mess.Add("za_clanbonus", "For the clan bonus");
                    mess.Add("player_vote", "Proposes to kick");
                    mess.Add("you_kick", "Most players voted to kick you.");
                    mess.Add("dont_kick", "You cannot start a kick vote so often!");
                    mess.Add("dont_kick2", "You cannot kick this player so often!");
                    mess.Add("kiks2", "Kicked from the room");
                    // Ends case 2. After this break, SelectLang returns with the table holding
                    // exactly case 2's keys.
                    break;
                }
        }
    }
    /// <summary>
    /// Unity calls Update every frame while the component is enabled. The body is empty, so all of
    /// the work happens in SelectLang.
    /// </summary>
    private void Update()
    {
    }
}
