/*
 * Registers English name and description texts for the scrap and economy achievements under their
 * scrap_ ids. RegisterAll is called once from LocalizationManager.Initialize. Entries are grouped
 * by pickups, carrying, lifetime and per-day value, spending and purchases, selling, quotas,
 * credit balance, and scrap collections.
 */
using BepInEx.Configuration;

namespace LethalLegends.Localization
{
    public static class ScrapEconomyTranslations
    {
        public static void RegisterAll()
        {
            // Lifetime pickup tiers are 1, 100 and 1,000 pieces.
            AchievementTranslations.Register("scrap_debutant", "Beginner", "Pick up 1 piece of scrap.");
            AchievementTranslations.Register("scrap_goblin", "Goblin", "Pick up 100 pieces of scrap.");
            AchievementTranslations.Register("scrap_the_collector", "The Collector", "Pick up 1,000 pieces of scrap.");
            // The value thresholds are strict "more than" texts, so an item worth exactly 100
            // credits does not meet Lucky Find's wording.
            AchievementTranslations.Register("scrap_bonne_pioche", "Lucky Find", "Pick up a piece of scrap worth more than 100 credits.");
            AchievementTranslations.Register("scrap_ticket_gagnant", "Winning Ticket", "Pick up a piece of scrap worth more than 150 credits.");
            // Three entries name a specific item type rather than a count or value.
            AchievementTranslations.Register("scrap_gold_digger", "Gold Digger", "Pick up a gold bar.");
            AchievementTranslations.Register("scrap_carrefour", "Walmart", "Pick up a cash register.");
            AchievementTranslations.Register("scrap_maudit", "Cursed", "Pick up a mask.");
            // Per-day pickup tiers are 10, 20, 30 and 50.
            AchievementTranslations.Register("scrap_ramasseur", "Scavenger", "Pick up 10 pieces of scrap in one day.");
            AchievementTranslations.Register("scrap_pac_man", "Pac-Man", "Pick up 20 pieces of scrap in one day.");
            AchievementTranslations.Register("scrap_aspirateur_dyson", "Dyson Vacuum", "Pick up 30 pieces of scrap in one day.");
            AchievementTranslations.Register("scrap_collectionneur", "Hoarder", "Pick up 50 pieces of scrap in one day.");
            // Carrying entries use item count, total weight, and per-item value across a full
            // inventory.
            AchievementTranslations.Register("scrap_mains_pleines", "Hands Full", "Carry 4 pieces of scrap at the same time.");
            AchievementTranslations.Register("scrap_atlas", "Atlas", "Carry more than 100 pounds of scrap.");
            AchievementTranslations.Register("scrap_rolex", "Rolex", "Fill your entire inventory with scrap worth more than 50 credits per item.");
            AchievementTranslations.Register("scrap_louis_vuitton", "Louis Vuitton", "Finish a day with your inventory full of scrap worth more than 100 credits per item.");
            // Lifetime collected value rises tenfold: 1,000, 10,000 and 100,000 credits.
            AchievementTranslations.Register("scrap_salarie", "Employee", "Collect 1,000 credits' worth of scrap.");
            AchievementTranslations.Register("scrap_patron", "Boss", "Collect 10,000 credits' worth of scrap.");
            AchievementTranslations.Register("scrap_midas", "Midas", "Collect 100,000 credits' worth of scrap.");
            // Per-day returned value tiers are 200, 500, 1,000 and 2,000 credits.
            AchievementTranslations.Register("scrap_businessman", "BusinessMan", "Bring back 200 credits' worth of scrap in one day.");
            AchievementTranslations.Register("scrap_la_casa_de_papel", "Money Heist", "Bring back 500 credits' worth of scrap in one day.");
            AchievementTranslations.Register("scrap_oceans_eleven", "Ocean's Eleven", "Bring back 1,000 credits' worth of scrap in one day.");
            AchievementTranslations.Register("scrap_tuxedo_winnie_the_pooh", "Tuxedo Winnie the Pooh", "Bring back 2,000 credits' worth of scrap in one day.");
            // These entries pair returning scrap with a health condition: no damage all day, under
            // 20 HP, or no deaths across 10,000 credits.
            AchievementTranslations.Register("scrap_houdini", "Houdini", "Bring back a piece of scrap without taking damage since the start of the day.");
            AchievementTranslations.Register("scrap_miracule", "Miracle Survivor", "Bring back a piece of scrap with less than 20 HP.");
            AchievementTranslations.Register("scrap_james_bond", "James Bond", "Bring back 500 credits' worth of scrap in one day without taking damage.");
            AchievementTranslations.Register("scrap_the_immortal", "The Immortal", "Collect 10,000 credits' worth of scrap without dying.");
            // Lifetime spending tiers are 100, 1,000 and 50,000 credits. Purchase and single-order
            // goals follow.
            AchievementTranslations.Register("scrap_client", "Customer", "Spend 100 credits.");
            AchievementTranslations.Register("scrap_acheteur_compulsif", "Shopaholic", "Spend 1,000 credits.");
            AchievementTranslations.Register("scrap_loup_de_wall_street", "The Wolf of Wall Street", "Spend 50,000 credits.");
            AchievementTranslations.Register("scrap_premier_achat", "First Purchase", "Buy your first item at the terminal.");
            AchievementTranslations.Register("scrap_choix_eclaire", "Bright Idea", "Buy a flashlight.");
            AchievementTranslations.Register("scrap_yorrick", "Yorrick", "Buy a shovel.");
            // Single-order goals are 10 items or 2,000 credits in one order.
            AchievementTranslations.Register("scrap_amazon_prime", "Amazon Prime", "Buy 10 items in a single order.");
            AchievementTranslations.Register("scrap_black_friday", "Black Friday", "Spend 2,000 credits in a single order.");
            // Selling tiers by count are 1, 100 and 1,000. Entries for a single sale's value
            // follow.
            AchievementTranslations.Register("scrap_smicard", "Minimum Wage", "Sell your first piece of scrap.");
            AchievementTranslations.Register("scrap_le_bon_coin", "Craigslist", "Sell 100 pieces of scrap.");
            AchievementTranslations.Register("scrap_walter_white", "Walter White", "Sell 1,000 pieces of scrap.");
            AchievementTranslations.Register("scrap_radin", "Cheapskate", "Sell a piece of scrap worth less than 5 credits.");
            AchievementTranslations.Register("scrap_dealer", "Dealer", "Sell more than 500 credits' worth of scrap at once.");
            // Quota count tiers are 1, 5 and 20. Later entries ask for 5 and 10 consecutive quotas
            // without dying.
            AchievementTranslations.Register("scrap_stagiaire", "Intern", "Meet 1 quota.");
            AchievementTranslations.Register("scrap_cdi", "Full-Time Employee", "Meet 5 quotas.");
            AchievementTranslations.Register("scrap_ceo", "Company CEO", "Meet 20 quotas.");
            // Balance goals are exactly 0, then above 1,000, 5,000 and 10,000 credits.
            AchievementTranslations.Register("scrap_rsa", "Broke", "Reach exactly 0 credits.");
            AchievementTranslations.Register("scrap_nouveau_riche", "New Money", "Have more than 1,000 credits.");
            AchievementTranslations.Register("scrap_capitaliste", "Capitalist", "Have more than 5,000 credits.");
            AchievementTranslations.Register("scrap_jeff_bezos", "Jeff Bezos", "Have more than 10,000 credits.");
            // Quota overshoot tiers are 200%, 500% and 1,000%.
            AchievementTranslations.Register("scrap_no_limit", "No Limit", "Exceed the quota by 200%.");
            AchievementTranslations.Register("scrap_sans_limites", "Limitless", "Exceed the quota by 500%.");
            AchievementTranslations.Register("scrap_overkill", "OverKill", "Exceed the quota by 1,000%.");
            AchievementTranslations.Register("scrap_employe_du_mois", "Employee of the Month", "Reach a quota of 1,000 credits.");
            AchievementTranslations.Register("scrap_plot_armor", "Plot Armor", "Meet 5 consecutive quotas without dying.");
            AchievementTranslations.Register("scrap_pro_player", "Pro Player", "Meet 10 consecutive quotas without dying.");
            // Mathematician asks for sales equal to the quota, not above it.
            AchievementTranslations.Register("scrap_mathematicien", "Mathematician", "Sell exactly the amount required by the quota.");
            AchievementTranslations.Register("scrap_banque_de_france", "Federal Reserve", "Finish a day with more than 500 credits' worth of scrap in the ship.");
            // Two collection entries cover every vanilla scrap type: Professor Oak over any span,
            // Gotta Catch Them All within one run. Only the second passes a fourth text.
            AchievementTranslations.Register("scrap_professeur_chen", "Professor Oak", "Pick up at least one of every vanilla scrap type.");
            AchievementTranslations.Register("scrap_gotta_catch_them_all", "Gotta Catch Them All", "Pick up every vanilla scrap type in a single run.", "A complete collection in a single adventure.");
        }
    }
}
