/*
 * Keeps the player's coin balance in memory, loads it from PrefsJSON on first use and writes it
 * back on every change. Each save also stores the balance divided by a fixed constant under "per".
 * AddMoney and DeleteMoney call CheckPercent to compare the two before changing anything, and if
 * they disagree the balance is rebuilt from "per". Credits also feed an achievement counter, a
 * lifetime total, the multiplayer score and, through tempMoney, the profile's experience.
 */
using UnityEngine;
using System;

public class MoneyTransaction {


    /// <summary>
    /// -1 marks the balance as not loaded yet, which Initialization tests for.
    /// </summary>
    private static int money = -1;
    private static int tempMoney;

    /// <summary>
    /// Добавить деньги
    /// </summary>
    /// <param name="val">Сколько</param>
    /// <param name="show_toast">Показывать tost</param>
    /// <returns></returns>
   public static bool AddMoney(int val, bool show_toast = true)
   {
       // Any exception below makes the method return false, even one raised after the new balance
       // was saved, for example when no object named "MAIN" is found.
       try
       {
           Initialization();

           if (CheckPercent())
           {

               money += val;
               SaveMoney();
               if (show_toast) Toast.Show("" + Lang.mess["credited_with"] + ": " + val + " " + Lang.mess["coin"]);

               Achievement.AddProgress(3, val);
               SaveForAllMoney(val);
               // Holds the last change, which AddExp uses to work out experience, so it has to be
               // set before AddExp runs, and after AddProgress, whose awards add money themselves.
               tempMoney = val;

               if (GameObject.Find("MAIN").GetComponent<MainScript>())
               {
                   if (MainScript.multiplayer) ScoreExtensions.AddScore(PhotonNetwork.player, val);

                   AddExp();
               }
           }


       }
       catch (Exception)
       {
           return false;
       }

       return true;
   }

   public static void Refresh()
   {
       // Reloads the balance without the "per" comparison or FirstStart.
       money = PrefsJSON.GetInt("player", "money");
   }

   public static int GetMoney()
   {
       Initialization();
       return money;
   }


   /// <summary>
   /// Отнять денги
   /// </summary>
   /// <param name="val"></param>
   public static bool DeleteMoney(int val)
   {
       Initialization();
       // Refuses withdrawals that would go below zero: with 100 coins, DeleteMoney(150) returns
       // false and changes nothing.
       if (CheckPercent() && money - val >= 0)
       {
           money -= val;
           SaveMoney();
           tempMoney = -val;

           Achievement.AddProgress(15, val);

           return true;
       }

       return false;

   }


   private static void Initialization()
   {
       if (money < 0)
       {
           money = PrefsJSON.GetInt("player", "money");
           // Writes the "per" ratio only when none is stored yet, so an existing one is kept for
           // CheckPercent to compare against.
           FirstStart();
       }
   }

   private static void SaveForAllMoney(int val)
   {
       PrefsJSON.Set("player", "all_money", "" + ( PrefsJSON.GetInt("player", "all_money") + val));
   }

   private static void SaveMoney()
   {
       PrefsJSON.Set("player", "money", "" + money);

       ChangePercent();
   }

   private static void AddExp()
   {
       int Exp = 0;

       // Integer division, then a cap: 600 coins give 100 experience, and 40000 give 6666, which
       // is cut to 5000.
       Exp = tempMoney / 6;

       if (Exp > 5000) Exp = 5000;

       GameObject.Find("MAIN").GetComponent<ProfileManager>().AddExp(Exp);
   }

   private static string ToString(int val)
   {
     
        string main_text = string.Format(""+ int.Parse(val.ToString()));
       main_text = main_text.Replace(',','.');

       return "" + main_text;
   }

   //Проверка на взлом
   private static bool CheckPercent()
   {
       // Both sides are compared as text; ChangePercent stores the same float-to-double
       // conversion, so a balance saved through SaveMoney matches.
       if ("" + (double)( money / 9.898989e+006f) != "" + PrefsJSON.GetDouble("player", "per"))
       {
           // The balance becomes the stored ratio times the constant minus a random 1000 to 4999;
           // only "per" is written here, not the balance.
           money = (int)(PrefsJSON.GetDouble("player", "per") * 9.898989e+006) - UnityEngine.Random.Range(1000, 5000);
           ChangePercent();
           return true;
       }

       return true;
   }

   private static void ChangePercent()
   {
       PrefsJSON.Set("player", "per", ""+ (double)( money / 9.898989e+006f));
   }

   private static void FirstStart()
   {
       if (PrefsJSON.GetString("player", "per") == string.Empty) ChangePercent();
   }
}
