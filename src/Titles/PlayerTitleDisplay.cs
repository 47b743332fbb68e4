/*
 * Draws the equipped title of one player as floating text above their head. Initialize builds a
 * child TextMesh with its own material, after which LateUpdate polls the networked title every 0.1
 * s and re-evaluates visibility every 0.2 s. Text color comes from the rarity of the first
 * achievement whose title matches. Ultimate titles get a time-based rainbow color and rotating
 * symbols on both sides. Every frame the text turns to face the main camera around the vertical
 * axis. Nothing is drawn until Initialize has set the player.
 */
using System.Linq;
using GameNetcodeStuff;
using LethalLegends.Achievements;
using LethalLegends.Localization;
using Unity.Netcode;
using UnityEngine;

namespace LethalLegends.Titles
{
    public class PlayerTitleDisplay : MonoBehaviour
    {
        /// <summary>
        /// Eight symbols; UpdateTitle picks two of them by frame index to frame Ultimate titles.
        /// </summary>
        private static readonly string[] UltimateSymbols =
        {
            "✦", "✧", "✶", "✷", "✹", "✺", "✳", "✴"
        };

        private PlayerControllerB? player;
        private GameObject? titleObject;

        private const float TitleRefreshInterval = 0.1f;
        private float nextTitleRefreshTime;
        /// <summary>
        /// Last raw title read from the network map; comparing against it decides whether rarity
        /// and text must be recomputed.
        /// </summary>
        private string cachedTitle = string.Empty;
        private string cachedLocalizedTitle = string.Empty;
        private bool cachedIsFrench;
        private AchievementRarity cachedRarity = AchievementRarity.Easy;
        /// <summary>
        /// Index of the last symbol frame drawn; -1 forces the next Ultimate update to rewrite the
        /// text.
        /// </summary>
        private int lastUltimateFrame = -1;

        private TextMesh? titleText;
        private Material? titleMaterial;

        private const float MaxTitleDistance = 15f;
        private const float VisibilityRefreshInterval = 0.2f;
        private float nextVisibilityRefreshTime;
        private MeshRenderer? titleRenderer;

        /// <summary>
        /// Can be called again on the same component: the previous text object and material are
        /// destroyed before new ones are built.
        /// </summary>
        public void Initialize(PlayerControllerB targetPlayer)
        {
            if (titleObject != null)
            {
                Destroy(titleObject);
            }

            if (titleMaterial != null)
            {
                Destroy(titleMaterial);
            }

            player = targetPlayer;

            titleObject = new GameObject("LethalLegends_Title");
            titleObject.transform.SetParent(targetPlayer.transform, false);

            // Local offset from the player's root, so the text follows the player's movement
            // without per-frame positioning.
            titleObject.transform.localPosition = new Vector3(0f, 2.85f, 0f);

            titleText = titleObject.AddComponent<TextMesh>();
            titleText.fontSize = 48;
            titleText.characterSize = 0.025f;
            titleText.anchor = TextAnchor.MiddleCenter;
            titleText.alignment = TextAlignment.Center;
            titleText.color = Color.white;

            MeshRenderer renderer = titleObject.GetComponent<MeshRenderer>();
            titleRenderer = renderer;
            // Kept hidden until the first visibility check; setting the next check time to 0 makes
            // that check run on the next LateUpdate.
            titleRenderer.enabled = false;
            nextVisibilityRefreshTime = 0f;

            Shader shader = Shader.Find("GUI/Text Shader");

            if (shader != null)
            {
                // The material uses the font's texture so glyphs from the default font atlas
                // render through this shader; without the shader the renderer keeps its default
                // material.
                titleMaterial = new Material(shader);

                if (titleText.font != null && titleText.font.material != null)
                {
                    titleMaterial.mainTexture = titleText.font.material.mainTexture;
                }

                titleMaterial.color = Color.white;

                renderer.material = titleMaterial;
            }
            else
            {
                LethalLegendsPlugin.Log.LogWarning("Shader GUI/Text Shader introuvable.");
            }

            // Clearing the cache makes the UpdateTitle call below treat whatever title is stored
            // as new, recomputing rarity, color and text.
            cachedTitle = string.Empty;
            cachedRarity = AchievementRarity.Easy;
            lastUltimateFrame = -1;
            nextTitleRefreshTime = 0f;

            UpdateTitle();
        }

        private void UpdateVisibility(Camera camera)
        {
            if (titleObject == null || titleRenderer == null)
            {
                return;
            }

            // With no round running, the title is hidden.
            if (StartOfRound.Instance == null)
            {
                titleRenderer.enabled = false;
                return;
            }

            Vector3 cameraPosition = camera.transform.position;
            Vector3 titlePosition = titleObject.transform.position;

            // Squared distances avoid a square root: anything farther than 15 units, 225 squared,
            // is hidden without a raycast.
            if ((titlePosition - cameraPosition).sqrMagnitude > MaxTitleDistance * MaxTitleDistance)
            {
                titleRenderer.enabled = false;
                return;
            }

            // Any non-trigger collider on the room mask between camera and text hides the text
            // until the next check 0.2 s later.
            bool blocked = Physics.Linecast(
                cameraPosition,
                titlePosition,
                StartOfRound.Instance.collidersAndRoomMask,
                QueryTriggerInteraction.Ignore);

            titleRenderer.enabled = !blocked;
        }

        private void LateUpdate()
        {
            if (player == null || titleObject == null || titleText == null)
            {
                return;
            }

            // Temps réel non affecté par Time.timeScale.
            float now = Time.unscaledTime;

            // The title refresh runs before the activeSelf check because UpdateTitle is what
            // reactivates the object once a title appears.
            if (now >= nextTitleRefreshTime)
            {
                nextTitleRefreshTime = now + TitleRefreshInterval;
                UpdateTitle();
            }

            if (!titleObject.activeSelf)
            {
                return;
            }

            // Only Ultimate needs a per-frame color, since its rainbow hue changes with time;
            // other rarities are colored once when the title changes.
            if (cachedRarity == AchievementRarity.Ultimate)
            {
                titleText.color = TitleColorManager.GetColor(cachedRarity);
            }

            Camera? camera = Camera.main;
            if (camera == null)
            {
                if (titleRenderer != null)
                {
                    titleRenderer.enabled = false;
                }

                return;
            }

            if (now >= nextVisibilityRefreshTime)
            {
                nextVisibilityRefreshTime = now + VisibilityRefreshInterval;
                UpdateVisibility(camera);
            }

            // The vertical component is zeroed so the text only turns around the Y axis and stays
            // upright when seen from above or below.
            Vector3 directionToLocalPlayer = camera.transform.position - titleObject.transform.position;
            directionToLocalPlayer.y = 0f;

            // Skips rotation when the camera is almost directly above or below, where the
            // flattened direction is near zero.
            if (directionToLocalPlayer.sqrMagnitude > 0.001f)
            {
                // The forward axis is pointed away from the camera so the camera sees the text
                // from its readable side.
                titleObject.transform.rotation = Quaternion.LookRotation(-directionToLocalPlayer, Vector3.up);
            }
        }

        private void UpdateTitle()
        {
            if (player == null || titleText == null)
            {
                return;
            }

            NetworkManager manager = NetworkManager.Singleton;

            // Outside a listening network session no title is shown.
            string title = manager != null && manager.IsListening
                ? TitleNetworkManager.GetPlayerTitle(player.actualClientId)
                : string.Empty;

            bool hasTitle = !string.IsNullOrEmpty(title);

            // The object is toggled only when its state differs, so an unchanged state costs no
            // SetActive call.
            if (titleText.gameObject.activeSelf != hasTitle)
            {
                titleText.gameObject.SetActive(hasTitle);
            }

            if (!hasTitle)
            {
                // Clearing the cache makes the same title, when it returns, count as changed and
                // recompute color and text.
                cachedTitle = string.Empty;
                lastUltimateFrame = -1;
                return;
            }

            bool titleChanged = cachedTitle != title;

            if (titleChanged)
            {
                cachedTitle = title;

                // Takes the first achievement with this exact title; with no match the rarity
                // falls back to Easy, which is white.
                AchievementDefinition? achievement = AchievementManager.GetAll()
                    .FirstOrDefault(a => a.Title == title);

                cachedRarity = achievement?.Rarity ?? AchievementRarity.Easy;

                titleText.color = TitleColorManager.GetColor(cachedRarity);
            }

            bool isFrench = LocalizationManager.IsFrench;

            // Text is rebuilt when the title or the language changes; resetting lastUltimateFrame
            // makes the symbol decoration redraw around the new text.
            if (titleChanged || cachedIsFrench != isFrench)
            {
                cachedIsFrench = isFrench;
                cachedLocalizedTitle = TitleManager.GetLocalizedTitle(title);
                titleText.text = cachedLocalizedTitle;
                lastUltimateFrame = -1;
            }

            if (cachedRarity != AchievementRarity.Ultimate)
            {
                return;
            }

            // Ten symbol frames per second. For example at 1.35 s, frame 13 gives left index 13 %
            // 8 = 5 (✺) and right index (39 + 2) % 8 = 1 (✧).
            int frame = Mathf.FloorToInt(Time.unscaledTime * 10f);

            // Refreshes inside the same tenth of a second keep the existing text.
            if (frame == lastUltimateFrame)
            {
                return;
            }

            lastUltimateFrame = frame;

            int leftIndex = frame % UltimateSymbols.Length;
            int rightIndex = (frame * 3 + 2) % UltimateSymbols.Length;

            titleText.text =
                UltimateSymbols[leftIndex] + " " +
                cachedLocalizedTitle + " " +
                UltimateSymbols[rightIndex];
        }

        /// <summary>
        /// The material was created here rather than shared, so it is destroyed explicitly along
        /// with the text object.
        /// </summary>
        private void OnDestroy()
        {
            if (titleObject != null)
            {
                Destroy(titleObject);
            }

            if (titleMaterial != null)
            {
                Destroy(titleMaterial);
            }
        }
    }
}
