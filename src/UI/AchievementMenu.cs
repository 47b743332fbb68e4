/*
 * Draws a full-screen immediate-mode menu that lists achievements and unlocked titles, scaled from
 * a 1440 by 810 layout to the current screen. Draw is meant to run on every GUI event: it applies
 * a scale matrix, draws the header, language switches, close button and two tabs, then shows
 * either a category sidebar with a filtered achievement card grid or a scrolling list of titles,
 * and restores the matrix in a finally block. The selected tab, filter, category and scroll offset
 * are static, so they last across frames and across openings of the menu. A single scroll offset
 * is shared by both views and is reset to the top whenever the tab, category or filter changes.
 * Text styles are built lazily from GUI.skin.label on the first Draw call.
 */
using LethalLegends.Achievements;
using LethalLegends.Localization;
using LethalLegends.Titles;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LethalLegends.UI;

/// <summary>
/// Main menu for achievements and titles.
/// </summary>
public static class AchievementMenu
{
    /// <summary>
    /// Invoked when the X button is clicked; Draw returns right after, so nothing more is drawn in
    /// that event.
    /// </summary>
    public static Action OnClose;

    /// <summary>
    /// Shared by the achievement grid and the titles list, so every change of view resets it to the
    /// top instead of carrying one list's offset into another.
    /// </summary>
    private static Vector2 scrollPosition = Vector2.zero;
    private static int selectedTab = 0;
    // The tab drawn, taken from selectedTab on each layout event: a tab clicked during a mouse
    // event is drawn from the next layout pass on, so the titles list's GUILayout calls always
    // follow a layout pass that made them.
    private static int drawnTab = 0;
    /// <summary>
    /// Index into FiltersFr/FiltersEn: 0 shows all, 1 only unlocked, 2 only locked.
    /// </summary>
    private static int selectedFilter = 0;
    /// <summary>
    /// Index into CategoryLabels, where 0 means every category and any i above 0 maps to
    /// Categories[i - 1].
    /// </summary>
    private static int selectedCategory = 0;

    /// <summary>
    /// Both label arrays must keep the same order and length, with entry i + 1 naming
    /// Categories[i].
    /// </summary>
    private static readonly string[] CategoryLabelsFr = {
        "TOUTES", "MORTS", "KILLS", "EXPLORATION",
        "SCRAP & ÉCONOMIE", "FUN & SECRETS", "DÉFIS LÉGENDAIRES"
    };
    private static readonly string[] CategoryLabelsEn = {
        "ALL", "DEATHS", "KILLS", "EXPLORATION",
        "SCRAP & ECONOMY", "FUN & SECRETS", "LEGENDARY CHALLENGES"
    };
    private static string[] CategoryLabels => LocalizationManager.IsFrench
        ? CategoryLabelsFr : CategoryLabelsEn;
    private static readonly string[] FiltersFr = { "TOUS", "DÉBLOQUÉS", "VERROUILLÉS" };
    private static readonly string[] FiltersEn = { "ALL", "UNLOCKED", "LOCKED" };
    /// <summary>
    /// Offset by one from the label arrays because label 0 has no category; for example,
    /// selectedCategory 3 gives Categories[2], Exploration.
    /// </summary>
    private static readonly AchievementCategory[] Categories = {
        AchievementCategory.Deaths, AchievementCategory.Kills, AchievementCategory.Exploration,
        AchievementCategory.ScrapEconomy, AchievementCategory.FunSecrets, AchievementCategory.LegendaryChallenges
    };

    private static readonly Color Background = new Color(0.09f, 0.11f, 0.16f, 1f);
    private static readonly Color Sidebar = new Color(0.12f, 0.15f, 0.21f, 1f);
    private static readonly Color CardBackground = new Color(0.16f, 0.20f, 0.28f, 1f);
    private static readonly Color Gold = new Color(0.97f, 0.78f, 0.41f);
    private static readonly Color Muted = new Color(0.70f, 0.75f, 0.84f);
    private static readonly Color Green = new Color(0.53f, 0.85f, 0.64f);
    private static readonly Color ButtonBackground = new Color(0.22f, 0.27f, 0.36f);

    /// <summary>
    /// Null until InitializeStyles runs inside Draw, since each one copies GUI.skin.label.
    /// </summary>
    private static GUIStyle titleStyle, headingStyle, textStyle, mutedStyle, goldStyle,
        buttonStyle, iconStyle, statusStyle, cardNameStyle, cardDescriptionStyle, cardTitleStyle,
        cardStatusStyle, rarityStyle;

    /// <summary>
    /// The ??= assignments build each style once, so later Draw calls reuse the same objects and
    /// any colour or size change made on them lasts until it is set back.
    /// </summary>
    private static void InitializeStyles()
    {
        titleStyle ??= MakeStyle(30, Gold, true);
        headingStyle ??= MakeStyle(21, Color.white, true);
        textStyle ??= MakeStyle(17, Color.white, true);
        mutedStyle ??= MakeStyle(14, Muted, false, true);
        goldStyle ??= MakeStyle(15, Gold);
        buttonStyle ??= MakeStyle(15, Color.white, true, false, TextAnchor.MiddleCenter);
        iconStyle ??= MakeStyle(30, Gold, false, false, TextAnchor.MiddleCenter);
        statusStyle ??= MakeStyle(13, Green, true, false, TextAnchor.MiddleCenter);
        cardNameStyle ??= MakeStyle(18, Color.white, true, true, TextAnchor.MiddleCenter);
        cardDescriptionStyle ??= MakeStyle(14, Muted, false, true, TextAnchor.MiddleCenter);
        cardTitleStyle ??= MakeStyle(13, Gold, false, true, TextAnchor.MiddleCenter);
        cardStatusStyle ??= MakeStyle(12, Green, true, false, TextAnchor.MiddleCenter);
        rarityStyle ??= MakeStyle(12, Color.white, true, false, TextAnchor.MiddleCenter);
    }

    /// <summary>
    /// Starts from a copy of the skin's label style; the defaults give normal weight, no wrapping
    /// and middle-left text.
    /// </summary>
    private static GUIStyle MakeStyle(
        int size,
        Color color,
        bool bold = false,
        bool wrap = false,
        TextAnchor alignment = TextAnchor.MiddleLeft
    ) => new GUIStyle(GUI.skin.label)
    {
        fontSize = size,
        fontStyle = bold ? FontStyle.Bold : FontStyle.Normal,
        wordWrap = wrap,
        alignment = alignment,
        normal = { textColor = color }
    };

    /// <summary>
    /// Paints a rounded background and the label, then places an invisible button over the same
    /// rect to catch the click. A selected button is gold with dark text. The shared buttonStyle
    /// colour is swapped only for this label and then restored, so other buttons still get white
    /// text.
    /// </summary>
    private static bool RoundedButton(Rect rect, string label, bool selected = false)
    {
        CartoonUI.DrawRoundedRect(rect, selected ? Gold : ButtonBackground, 12);
        Color c = buttonStyle.normal.textColor;
        buttonStyle.normal.textColor = selected ? Background : Color.white;
        GUI.Label(rect, label, buttonStyle);
        buttonStyle.normal.textColor = c;
        return GUI.Button(rect, GUIContent.none, GUIStyle.none);
    }

    public static void Draw()
    {
        InitializeStyles();

        // Uses the smaller of the two ratios so the 1440 by 810 layout always fits. For example,
        // 1920x1080 gives 1.333 and a 1440x810 view, while 2560x1080 also gives 1.333 but a
        // 1920x810 view with extra width.
        float uiScale = Mathf.Min(
            Screen.width / 1440f,
            Screen.height / 810f);
        // A zero-sized screen gives a scale of 0, which would make the divisions below invalid.
        if (uiScale <= 0f) return;
        float viewWidth = Screen.width / uiScale;
        float viewHeight = Screen.height / uiScale;
        // Saved before scaling and put back in the finally block, so the early return after
        // closing also leaves the caller's matrix untouched.
        Matrix4x4 previousMatrix = GUI.matrix;
        GUI.matrix = Matrix4x4.Scale(new Vector3(uiScale, uiScale, 1f));
        try
        {
            CartoonUI.DrawRoundedRect(new Rect(0, 0, viewWidth, viewHeight), Background, 0);
            const float margin = 32f;
            const float listTop = 156f;
            GUI.Label(new Rect(margin, 22f, 500f, 48f), "LETHAL LEGENDS", titleStyle);
            GUI.Label(new Rect(margin, 69f, 600f, 24f), T("TA COLLECTION DE SUCCÈS", "YOUR ACHIEVEMENT COLLECTION"), mutedStyle);

            // The highlighted button marks the active language; clicking either one switches the
            // language for all T calls from the next event on.
            if (RoundedButton(new Rect(viewWidth - 212f, 30f, 56f, 42f), "EN", !LocalizationManager.IsFrench)) LocalizationManager.SetLanguage("en");
            if (RoundedButton(new Rect(viewWidth - 146f, 30f, 56f, 42f), "FR", LocalizationManager.IsFrench)) LocalizationManager.SetLanguage("fr");
            if (RoundedButton(new Rect(viewWidth - 76f, 30f, 44f, 42f), "X"))
            {
                OnClose?.Invoke();
                return;
            }

            float tabY = 103f;
            if (RoundedButton(new Rect(margin, tabY, 205f, 43f), T("SUCCÈS", "ACHIEVEMENTS"), selectedTab == 0))
            {
                selectedTab = 0;
                scrollPosition = Vector2.zero;
            }
            if (RoundedButton(new Rect(margin + 219f, tabY, 205f, 43f), T("TITRES", "TITLES"), selectedTab == 1))
            {
                selectedTab = 1;
                scrollPosition = Vector2.zero;
            }

            // At a 1440x810 view, the list height is 810 - 156 - 28 = 626, the sidebar is 0.225 *
            // 1440 = 324 wide, and the content starts at x 376 with a width of 1440 - 376 - 32 =
            // 1032.
            float bottomMargin = 28f;
            float listHeight = Mathf.Max(150f, viewHeight - listTop - bottomMargin);
            float sidebarWidth = Mathf.Clamp(viewWidth * 0.225f, 260f, 345f);
            float contentX = margin + sidebarWidth + 20f;
            float contentWidth = Mathf.Max(350f, viewWidth - contentX - margin);

            if (Event.current.type == EventType.Layout) drawnTab = selectedTab;
            if (drawnTab == 0)
            {
                DrawSidebar(new Rect(margin, listTop, sidebarWidth, listHeight));
                DrawAchievements(new Rect(contentX, listTop, contentWidth, listHeight));
            }
            else
            {
                DrawTitles(new Rect(margin, listTop, viewWidth - margin * 2f, listHeight));
            }
        }
        finally
        {
            GUI.matrix = previousMatrix;
        }
    }

    /// <summary>
    /// Buttons are stacked 58 px apart from 75 px below the top, so the seventh one ends 75 + 6 *
    /// 58 + 45 = 468 px down inside the panel.
    /// </summary>
    private static void DrawSidebar(Rect area)
    {
        CartoonUI.DrawRoundedRect(area, Sidebar, 20);
        GUI.Label(new Rect(area.x + 22f, area.y + 20f, area.width - 44f, 35f), T("CATÉGORIES", "CATEGORIES"), headingStyle);
        for (int i = 0; i < CategoryLabels.Length; i++)
        {
            if (RoundedButton(
                new Rect(area.x + 16f, area.y + 75f + i * 58f, area.width - 32f, 45f),
                CategoryLabels[i],
                selectedCategory == i))
            {
                selectedCategory = i;
                scrollPosition = Vector2.zero;
            }
        }
    }

    /// <summary>
    /// Draws the progress header, filter buttons, result count and a scrolling card grid, all in
    /// absolute GUI rects rather than GUILayout.
    /// </summary>
    private static void DrawAchievements(Rect area)
    {
        List<AchievementDefinition> all = AchievementManager.GetAll().ToList();
        int total = all.Count;
        // Counts unlocked achievements over the full list, so the header stays the same whatever
        // the filter and category are.
        int unlocked = all.Count(a => AchievementManager.IsUnlocked(a.Id));
        CartoonUI.DrawRoundedRect(new Rect(area.x, area.y, area.width, 125f), Sidebar, 18);
        GUI.Label(new Rect(area.x + 22f, area.y + 13f, area.width - 44f, 34f), T("PROGRESSION", "PROGRESS"), headingStyle);
        GUI.Label(new Rect(area.x + 22f, area.y + 48f, area.width - 44f, 24f), $"{unlocked} / {total} {T("succès débloqués", "achievements unlocked")}", goldStyle);
        Rect barBackground = new Rect(area.x + 22f, area.y + 87f, area.width - 44f, 12f);
        CartoonUI.DrawRoundedRect(barBackground, ButtonBackground, 6);
        // Guarded against an empty list; for example, 12 unlocked out of 48 fills a quarter of the
        // bar, and 0 draws no fill at all.
        float progress = total == 0 ? 0f : (float)unlocked / total;
        if (progress > 0f) CartoonUI.DrawRoundedRect(
            new Rect(barBackground.x, barBackground.y, barBackground.width * progress, barBackground.height), Gold, 6);

        float filterY = area.y + 144f;
        // Caps each of the three buttons at 152 px; at a content width of 1032, (1032 - 24) / 3 =
        // 336, so 152 is used.
        float filterWidth = Mathf.Min(152f, (area.width - 24f) / 3f);
        string[] filters = LocalizationManager.IsFrench ? FiltersFr : FiltersEn;
        for (int i = 0; i < filters.Length; i++)
        {
            if (RoundedButton(
                new Rect(area.x + i * (filterWidth + 10f), filterY, filterWidth, 39f),
                filters[i], selectedFilter == i))
            {
                selectedFilter = i;
                scrollPosition = Vector2.zero;
            }
        }
        // An achievement is kept only when it passes both the unlock-state filter and the category
        // test.
        List<AchievementDefinition> filtered = all.Where(a =>
        {
            bool isUnlocked = AchievementManager.IsUnlocked(a.Id);
            bool filterOk = selectedFilter == 0 ||
                (selectedFilter == 1 && isUnlocked) ||
                (selectedFilter == 2 && !isUnlocked);
            bool categoryOk = selectedCategory == 0 || a.Category == Categories[selectedCategory - 1];
            return filterOk && categoryOk;
        }).ToList();

        GUI.Label(new Rect(area.x + 2f, area.y + 193f, area.width - 4f, 28f), $"{filtered.Count} {T("SUCCÈS", "ACHIEVEMENTS")}", goldStyle);

        // The grid starts 225 px below the panel top, under the header, filters and count, and its
        // height never goes below zero.
        Rect viewRect = new Rect(area.x, area.y + 225f, area.width, Mathf.Max(0f, area.height - 225f));
        const float spacing = 14f;
        // Leaves 22 px on the right for the vertical scrollbar, which is always shown.
        float contentWidth = viewRect.width - 22f;
        // Uses 234 px per card including spacing, limited to 1 to 4 columns. For example, a width
        // of 1010 gives floor(1024 / 234) = 4 columns, each (1010 - 42) / 4 = 242 px wide.
        int columns = Mathf.Clamp(Mathf.FloorToInt((contentWidth + spacing) / 234f), 1, 4);
        float cardWidth = (contentWidth - (columns - 1) * spacing) / columns;
        const float rowHeight = 280f;
        int rowCount = Mathf.CeilToInt(filtered.Count / (float)columns);
        // With few rows, the content is one pixel shorter than the view, so it fits without
        // scrolling. For example, 9 cards in 4 columns make 3 rows and 840 px.
        float scrollHeight = Mathf.Max(viewRect.height - 1f, rowCount * rowHeight);
        Rect scrollArea = new Rect(0, 0, contentWidth, scrollHeight);
        scrollPosition = GUI.BeginScrollView(viewRect, scrollPosition, scrollArea, false, true);

        if (filtered.Count == 0)
        {
            GUI.Label(new Rect(0f, 0f, contentWidth, 40f), T("Aucun succès pour ces filtres.", "No achievements match these filters."), mutedStyle);
        }

        for (int index = 0; index < filtered.Count; index++)
        {
            int column = index % columns;
            int row = index / columns;
            // Positions are relative to the scroll view's content origin; each card is 266 px tall
            // in a 280 px row, which leaves a 14 px gap between rows.
            Rect card = new Rect(column * (cardWidth + spacing), row * rowHeight, cardWidth, 266f);
            DrawAchievementCard(filtered[index], card);
        }

        GUI.EndScrollView();
    }

    /// <summary>
    /// A locked secret achievement hides its name, description and rarity, and takes a muted
    /// accent. A locked hint achievement shows its hint in place of the description. The title
    /// reward stays hidden until the achievement is unlocked.
    /// </summary>
    private static void DrawAchievementCard(AchievementDefinition achievement, Rect card)
    {
        bool unlocked = AchievementManager.IsUnlocked(achievement.Id);
        bool mysterySecret = !unlocked && achievement.Visibility == AchievementVisibility.Secret;
        string name = mysterySecret ? "???" : achievement.LocalizedName;
        string description = mysterySecret ? T("Succès secret", "Secret achievement")
            : (!unlocked && achievement.Visibility == AchievementVisibility.Hint)
                ? T("Indice : ", "Hint: ") + achievement.LocalizedHint
                : achievement.LocalizedDescription;
        string titleReward = unlocked
            ? T("Titre : ", "Title: ") + achievement.LocalizedTitle
            : T("Titre : ???", "Title: ???");
        string icon = unlocked ? "*" : "?";
        Color card2 = unlocked ? CardBackground : Sidebar;
        Color accent = AchievementRarityUI.GetColor(achievement.Rarity);
        if (mysterySecret) accent = Muted;
        // Locked cards blend their border 65% toward the page background, so they read as dimmed.
        Color stroke = unlocked ? accent : Color.Lerp(accent, Background, 0.65f);

        CartoonUI.DrawRoundedBorder(card, card2, stroke, 16, 2);
        Rect iconRect = new Rect(card.center.x - 43f, card.y + 14f, 86f, 86f);
        CartoonUI.DrawRoundedBorder(iconRect, ButtonBackground, stroke, 14, 2);
        // The icon texture is only looked up once the achievement is unlocked; if no texture comes
        // back, a text glyph ("*" or "?") is drawn instead.
        Texture2D iconTexture = unlocked ? AchievementIcons.Get(achievement.Id) : null;
        if (iconTexture != null)
            GUI.DrawTexture(new Rect(iconRect.x + 4f, iconRect.y + 4f, iconRect.width - 8f, iconRect.height - 8f), iconTexture, ScaleMode.ScaleToFit);
        else
            GUI.Label(iconRect, icon, iconStyle);
        GUI.Label(new Rect(card.x + 10f, card.y + 106f, card.width - 20f, 34f), name, cardNameStyle);
        DrawAdaptiveDescription(new Rect(card.x + 12f, card.y + 140f, card.width - 24f, 54f), description);
        GUI.Label(new Rect(card.x + 10f, card.y + 194f, card.width - 20f, 22f), titleReward, cardTitleStyle);
        // For locked achievements that track visible progress, a progress bar takes the place of
        // the status line in the same row.
        if (!unlocked && achievement.HasVisibleProgress)
        {
            DrawAchievementProgress(achievement, card, accent);
        }
        else
        {
            // cardStatusStyle is shared, so its colour is set for this label and then restored.
            Color statusColor = cardStatusStyle.normal.textColor;
            cardStatusStyle.normal.textColor = unlocked ? Green : Muted;
            GUI.Label(new Rect(card.x + 10f, card.y + 216f, card.width - 20f, 20f), unlocked ? T("OBTENU", "UNLOCKED") : T("VERROUILLÉ", "LOCKED"), cardStatusStyle);
            cardStatusStyle.normal.textColor = statusColor;
        }
        rarityStyle.normal.textColor = accent;
        GUI.Label(new Rect(card.x + 10f, card.y + 238f, card.width - 20f, 20f), mysterySecret ? "???" : AchievementRarityUI.GetLabel(achievement.Rarity), rarityStyle);
    }

    /// <summary>
    /// Shrinks the shared description style one point at a time from its 14 px base until the text
    /// fits the 54 px box or reaches 11 px. The base size is then restored so the next card starts
    /// at 14 again.
    /// </summary>
    private static void DrawAdaptiveDescription(Rect rect, string description)
    {
        GUIStyle style = cardDescriptionStyle;
        int original = style.fontSize;
        GUIContent content = new GUIContent(description);
        while (style.fontSize > 11 && style.CalcHeight(content, rect.width) > rect.height)
            style.fontSize--;
        GUI.Label(rect, content, style);
        style.fontSize = original;
    }

    private static void DrawAchievementProgress(AchievementDefinition achievement, Rect card, Color rarityColor)
    {
        long target = achievement.ProgressTarget;
        // The counter is clamped into 0..target, so a counter of 37 against a target of 25 shows
        // "25 / 25" and a full bar.
        long current = Math.Max(0, Math.Min(target, AchievementProgressManager.GetCounter(achievement.ProgressKey)));
        float fraction = (float)((double)current / target);
        string label = $"{current} / {target}";
        // The label is measured first, and the bar gets the card width minus that label and the
        // margins, so longer numbers make a shorter bar.
        float labelWidth = cardStatusStyle.CalcSize(new GUIContent(label)).x + 8f;
        Rect barRect = new Rect(card.x + 14f, card.y + 222f, Mathf.Max(0f, card.width - 34f - labelWidth), 8f);
        CartoonUI.DrawRoundedRect(barRect, ButtonBackground, 4);
        if (fraction > 0f && barRect.width > 0f)
            CartoonUI.DrawRoundedRect(
                new Rect(barRect.x, barRect.y, barRect.width * fraction, barRect.height), rarityColor, 4);

        Color previous = cardStatusStyle.normal.textColor;
        cardStatusStyle.normal.textColor = Color.white;
        GUI.Label(new Rect(card.xMax - 14f - labelWidth, card.y + 216f, labelWidth, 20f), label, cardStatusStyle);
        cardStatusStyle.normal.textColor = previous;
    }

    /// <summary>
    /// Built with GUILayout, which depends on the drawnTab handling in Draw so that every layout
    /// pass matches its following events.
    /// </summary>
    private static void DrawTitles(Rect area)
    {
        CartoonUI.DrawRoundedRect(new Rect(area.x, area.y, area.width, 116f), Sidebar, 18);
        GUI.Label(
            new Rect(area.x + 24f, area.y + 15f, area.width - 230f, 35f),
            T("MES TITRES", "MY TITLES"),
            headingStyle
        );

        // The equipped title is matched to list entries by plain string equality; an empty or null
        // value shows as none.
        string selected = TitleManager.GetSelectedTitle();
        string selectedText = string.IsNullOrEmpty(selected)
            ? T("AUCUN", "NONE")
            : TitleManager.GetLocalizedTitle(selected);
        GUI.Label(
            new Rect(
                area.x + 24f,
                area.y + 58f,
                area.width - 230f,
                27f
            ),
            T("TITRE ACTUEL : ", "CURRENT TITLE: ") + selectedText,
            goldStyle
        );

        if (RoundedButton(
            new Rect(area.xMax - 198f, area.y + 39f, 173f, 39f),
            T("RETIRER LE TITRE", "UNEQUIP TITLE")))
        {
            TitleManager.UnequipTitle();
        }

        List<string> titles = TitleManager.GetUnlockedTitles();

        // The scrolling list fills the space below the 140 px header; the area height is kept at
        // zero or more.
        GUILayout.BeginArea(new Rect(area.x, area.y + 140f, area.width, Mathf.Max(0f, area.height - 140f)));
        scrollPosition = GUILayout.BeginScrollView(
            scrollPosition,
            false,
            true
        );

        if (titles.Count == 0)
        {
            GUILayout.Label(
                T("Aucun titre débloqué pour le moment.", "No titles unlocked yet."),
                mutedStyle
            );
        }

        foreach (string title in titles)
        {
            bool isSelected = title == selected;

            // Reserves a full-width row 78 px tall from the layout, and the card is then painted
            // inside the rect it returns.
            Rect card = GUILayoutUtility.GetRect(
                100,
                78,
                GUILayout.ExpandWidth(true)
            );
            CartoonUI.DrawRoundedRect(card, CardBackground, 16);

            GUI.Label(
                new Rect(card.x + 24f, card.y + 23f, card.width - 215f, 30f),
                TitleManager.GetLocalizedTitle(title),
                textStyle
            );

            // The && !isSelected check makes a click on the already equipped title do nothing.
            if (RoundedButton(
                new Rect(card.xMax - 175f, card.y + 19f, 148f, 40f),
                isSelected ? T("ÉQUIPÉ", "EQUIPPED") : T("ÉQUIPER", "EQUIP"),
                isSelected) && !isSelected)
            {
                TitleManager.EquipTitle(title);
            }

            // Adds 12 px between title cards.
            GUILayout.Space(12f);
        }

        GUILayout.EndScrollView();
        GUILayout.EndArea();
    }

    /// <summary>
    /// Both language variants are handed to LocalizationManager.Translate, which returns the string
    /// that is shown.
    /// </summary>
    private static string T(string french, string english)
        => LocalizationManager.Translate(french, english);
}
