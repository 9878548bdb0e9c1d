// The prefabs of Amazing Gifts that Resources.Load asks for (no Unity editor, no asset files on this machine): built
// in code as blank placeholders (textures and sprites that only have a name and a size) and registered with
// Resources.Register under the paths the game loads them by:
//   Prefabs/ChapterBoards/Boards/Board (c-l)   every level l of every chapter c: match-3 boards (Board), the last
//                                              level of a chapter is the memory mini-game (MiniGameBoard)
//   Prefabs/PuzzlesBoards/Puzzle (n)           n = 1..50, puzzle boards (PuzzleBoard) that swaps clear completely
//   Prefabs/Match3/Cell_blick                  the shine put on every board cell (Blick)
//   Prefabs/Match3/Sprite (DestroyedGadget)    a won gadget flying to its bonus button (DestroyedGadget)
//   LevelEffects/Prefabs/Metheor               a meteor of the meteor rain (Metheor)
// plus the assets the play screen's fields point at (chapter art, chapter board lists, the notification letter,
// the triplet score), which Scene.Play.cs uses.
using System.Collections.Generic;
using UnityEngine;

namespace UnityPlayer
{
    public static partial class Scene
    {
        // Levels in each chapter: LevelsPerChapter (Scene.Menus.cs: 5, 6, 7, 8, 9, 9, 9, 11, 11, as the map's level
        // stories Texts.ChapterNLevelStories count them); the last one of a chapter is the memory mini-game.

        /// <summary>The six jewel colours; each is a texture of that name (the board compares jewels by texture).</summary>
        public static readonly string[] JewelColours = { "Red", "Green", "Blue", "Yellow", "Purple", "White" };

        /// <summary>Pictures of the memory cards (a card's colour is its picture's name).</summary>
        static readonly string[] PlayCardPictures = { "Star", "Moon", "Sun", "Heart", "Leaf", "Fish", "Bird", "Key" };

        /// <summary>Bonus sprites in bonus order (0 axe .. 7 meteor rain), as Gadget/TothemGadget name them.</summary>
        static readonly string[] PlayBonusSprites = { "b_axe", "b_time", "b_brush", "b_tnt", "b_rocket", "b_bomb", "b_shuffle", "b_metheor" };

        public const int PuzzleCount = 50;

        // Assets shared by the prefabs and the play screen (made anew by every BuildPrefabs).
        static Dictionary<string, Sprite> playSprites;
        static Sprite[] playJewelSprites;
        static Material[] playJewelMaterials;
        static GameObject playBlickPrefab, playJewelPrefab, playDestroyedGadgetPrefab, playMetheorPrefab, playCardPrefab;
        static GameObject playJewelDestroyEffect, playIceEffect, playRockEffect, playWoodEffect, playGadgetEffect, playStarBurst;
        static GameObject playNotificationLetter, playTripletScore;
        static GameObject[] playChapterArt;
        static ChapterBoards[] playChapterBoards;

        /// <summary>Every prefab that Resources.Load asks for, registered under its path.</summary>
        static void BuildPrefabs()
        {
            playSprites = new Dictionary<string, Sprite>();
            playJewelSprites = new Sprite[JewelColours.Length];
            playJewelMaterials = new Material[JewelColours.Length];
            for (int i = 0; i < JewelColours.Length; i++)
            {
                playJewelSprites[i] = PlaySprite("jewel_" + JewelColours[i].ToLowerInvariant());
                playJewelMaterials[i] = new Material { name = "Jewel" + JewelColours[i], mainTexture = playJewelSprites[i].texture };
            }

            playJewelDestroyEffect = PlayEffect("JewelDestroyEffect", 0.5f);
            playIceEffect = PlayEffect("IceBreakEffect", 0.5f);
            playRockEffect = PlayEffect("RockDestroyEffect", 0.5f);
            playWoodEffect = PlayEffect("WoodBreakEffect", 0.5f);
            playGadgetEffect = PlayEffect("GadgetDestroyEffect", 0.5f);
            playStarBurst = PlayEffect("StarBurst", 1f);

            playBlickPrefab = BuildBlickPrefab();
            Resources.Register("Prefabs/Match3/Cell_blick", playBlickPrefab);

            playDestroyedGadgetPrefab = BuildDestroyedGadgetPrefab();
            Resources.Register("Prefabs/Match3/Sprite (DestroyedGadget)", playDestroyedGadgetPrefab);

            playMetheorPrefab = BuildMetheorPrefab();
            Resources.Register("LevelEffects/Prefabs/Metheor", playMetheorPrefab);

            playJewelPrefab = Host.NewPrefab("Jewel");
            PlayJewelParts(playJewelPrefab, Jewel.JState.NORMAL, null);

            playCardPrefab = BuildCardPrefab();

            playNotificationLetter = BuildNotificationLetterPrefab();

            playTripletScore = BuildTripletScorePrefab();

            playChapterArt = new GameObject[LevelsPerChapter.Length];
            playChapterBoards = new ChapterBoards[LevelsPerChapter.Length];
            for (int c = 1; c <= LevelsPerChapter.Length; c++)
            {
                int levels = LevelsPerChapter[c - 1];
                var boards = new GameObject[levels];
                for (int l = 1; l <= levels; l++)
                {
                    boards[l - 1] = l == levels ? BuildMemoryBoard(c, l) : BuildMatch3Board(c, l);
                    Resources.Register("Prefabs/ChapterBoards/Boards/Board (" + c + "-" + l + ")", boards[l - 1]);
                }
                var list = Host.NewPrefab("Chapter" + c + "Boards");
                playChapterBoards[c - 1] = Add<ChapterBoards>(list);
                playChapterBoards[c - 1].boards = boards;
                playChapterArt[c - 1] = BuildChapterArt(c, levels);
            }

            for (int n = 1; n <= PuzzleCount; n++)
                Resources.Register("Prefabs/PuzzlesBoards/Puzzle (" + n + ")", BuildPuzzleBoard(n));
        }

        // ---------------------------------------------------------------- art placeholders

        /// <summary>A blank sprite whose texture has that name (one per name).</summary>
        static Sprite PlaySprite(string name, int width = 64, int height = 64)
        {
            Sprite s;
            if (playSprites != null && playSprites.TryGetValue(name, out s)) return s;
            var tex = new Texture2D(width, height);
            tex.name = name;
            s = UnityEngine.Sprite.Create(tex, new Rect(0f, 0f, width, height), new Vector2(0.5f, 0.5f));
            s.name = name;
            if (playSprites != null) playSprites[name] = s;
            return s;
        }

        static SpriteRenderer PlaySpriteRenderer(GameObject go, string sprite)
        {
            var r = Add<SpriteRenderer>(go);
            r.sprite = sprite == null ? null : PlaySprite(sprite);
            return r;
        }

        /// <summary>A one-shot effect prefab: a particle system that plays once, and DestroyParticles, which removes the
        /// effect when it has played.</summary>
        static GameObject PlayEffect(string name, float duration)
        {
            var fx = Host.NewPrefab(name);
            var ps = Add<ParticleSystem>(fx);
            ps.loop = false;
            ps.duration = duration;
            Add<DestroyParticles>(fx);
            return fx;
        }

        // ---------------------------------------------------------------- small prefabs

        static GameObject BuildBlickPrefab()
        {
            var go = Host.NewPrefab("Cell_blick");
            var r = Add<MeshRenderer>(go);
            r.sharedMaterial = new Material { name = "CellBlick", mainTexture = PlaySprite("cell_blick").texture };
            Add<Blick>(go);
            return go;
        }

        static GameObject BuildDestroyedGadgetPrefab()
        {
            var go = Host.NewPrefab("Sprite (DestroyedGadget)");
            Add<UISprite>(go);
            Add<DestroyedGadget>(go);
            return go;
        }

        static GameObject BuildMetheorPrefab()
        {
            var go = Host.NewPrefab("Metheor");
            var trail = Obj("Trail", go);
            var ps = Add<ParticleSystem>(trail);
            ps.loop = true;
            PlaySpriteRenderer(go, "metheor");
            Add<Metheor>(go);
            return go;
        }

        /// <summary>A memory card: its first child is the picture (SpriteRenderer, set by MiniGameBoard), the second its back.</summary>
        static GameObject BuildCardPrefab()
        {
            var go = Host.NewPrefab("Card");
            go.tag = "card";
            var picture = Obj("Picture", go);
            PlaySpriteRenderer(picture, null);
            var back = Obj("Back", go);
            back.transform.localPosition = new Vector3(0f, 0f, 0.01f);
            PlaySpriteRenderer(back, "card_back");
            var col = Add<BoxCollider>(go);
            col.size = new Vector3(1.6f, 2.4f, 0.2f);
            Add<Card>(go);
            return go;
        }

        /// <summary>A letter of a notification (LevelController/PuzzleController.ShowNotification make one per letter and
        /// set child 0's text): it shows when its turn comes and goes five seconds after it was made (a one-shot
        /// particle system and DestroyParticles), when the notification has been read.</summary>
        static GameObject BuildNotificationLetterPrefab()
        {
            var go = Host.NewPrefab("NotificationLetter");
            Label("Letter", go);
            var ps = Add<ParticleSystem>(go);
            ps.loop = false;
            ps.duration = 5f;
            Add<DestroyParticles>(go);
            return go;
        }

        /// <summary>The "+score" shown over a removed triplet: a label child (LevelController.ShowTripletScore sets
        /// child 0's text); its QuickScore removes it after 1.9 s.</summary>
        static GameObject BuildTripletScorePrefab()
        {
            var go = Host.NewPrefab("TripletScore");
            Label("Score", go);
            Add<QuickScore>(go);
            return go;
        }

        /// <summary>The background of a chapter (ChapterArt), with one statue per level; the statues of the levels
        /// already played are switched off (LevelController.UpdateStatue).</summary>
        static GameObject BuildChapterArt(int chapter, int levels)
        {
            var art = Host.NewPrefab("Chapter" + chapter + "Art");
            var picture = Obj("Picture", art);
            Add<UITexture>(picture).mainTexture = PlaySprite("chapter" + chapter + "_background", 1024, 768).texture;
            var statues = new GameObject[levels];
            for (int i = 0; i < levels; i++)
            {
                statues[i] = Obj("Statue" + (i + 1), art);
                statues[i].transform.localPosition = new Vector3(-450f + i * 90f, -300f, 0f);
                Add<UISprite>(statues[i]).spriteName = "statue" + chapter + "_" + (i + 1);
            }
            Add<ChapterArt>(art).statues = statues;
            return art;
        }

        // ---------------------------------------------------------------- board cells

        /// <summary>The parts of a jewel on <paramref name="go"/> (already parented): the jewel's texture (MeshRenderer
        /// whose material's texture is its colour), ice, pick and hint effects, the hover shine, a pick collider on
        /// layer 8 (the board picks jewels with mask 1 &lt;&lt; 8), Jewel and TiledAnimation.</summary>
        static void PlayJewelParts(GameObject go, Jewel.JState state, Material colour)
        {
            go.tag = Board.tagJewel;
            go.layer = 8;

            var texture = Obj("Texture", go);
            var jTexture = Add<MeshRenderer>(texture);
            jTexture.sharedMaterial = colour ?? new Material { name = "Jewel" };

            var shine = Obj("Shine", go);
            var shineRenderer = Add<MeshRenderer>(shine);
            shineRenderer.sharedMaterial = new Material { name = "JewelShine", mainTexture = PlaySprite("jewel_shine").texture };

            var ice = Obj("Ice", go);
            ice.transform.localPosition = new Vector3(0f, 0f, -0.1f);
            var effectTexture = PlaySpriteRenderer(ice, null);

            var pick = Obj("Pick", go, false);
            PlaySpriteRenderer(pick, "jewel_pick");

            var hover = Obj("HoverBlick", go);
            var hoverRenderer = Add<MeshRenderer>(hover);
            hoverRenderer.sharedMaterial = new Material { name = "JewelHover", mainTexture = PlaySprite("jewel_hover").texture };
            var hoverBlick = Add<HoverBlick>(hover);

            var hint = Obj("Hint", go, false);
            hint.transform.localPosition = new Vector3(0.3f, 0f, -0.2f);
            PlaySpriteRenderer(hint, "jewel_hint");

            var col = Add<BoxCollider>(go);
            col.size = new Vector3(1f, 1f, 0.2f);

            var jewel = Add<Jewel>(go);
            jewel.state = state;
            jewel.jTexture = jTexture;
            jewel.effectTexture = effectTexture;
            jewel.destroyingEffectPref = playJewelDestroyEffect;
            jewel.breakingIcePref = playIceEffect;
            jewel.pickEffect = pick;
            jewel.eSprites = new[] { PlaySprite("ice_1"), PlaySprite("ice_2") };
            jewel.hoverBlickEffect = hoverBlick;
            jewel.hintEffect = hint.transform;
            jewel.speed = 8;
            if (state == Jewel.JState.FROZEN1) effectTexture.sprite = jewel.eSprites[0];
            if (state == Jewel.JState.FROZEN2) effectTexture.sprite = jewel.eSprites[1];

            // The pick animation: a strip of 20 frames (Jewel.Pick switches it on).
            var anim = Add<TiledAnimation>(go);
            anim.jewel = jTexture;
            anim.blick = shineRenderer;
            anim.uvAnimationTileX = 1;
            anim.uvAnimationTileY = 20;
            anim.framesPerSecond = 20f;
        }

        static GameObject PlayCell(string name, GameObject holder, int x, int y, float z, string tag)
        {
            var go = Obj(name, holder);
            go.transform.localPosition = new Vector3(x, y, z);
            go.tag = tag;
            return go;
        }

        static void PlayBackgroundCell(GameObject holder, int x, int y)
        {
            var go = PlayCell("Cell", holder, x, y, 1f, Board.tagBackground);
            PlaySpriteRenderer(go, "cell_background");
        }

        /// <summary>A gold cell (the level's goal): gold flies away when a jewel on it goes; wood turns to gold first.</summary>
        static void PlayGoldCell(GameObject holder, int x, int y, GoldenCell.GState state)
        {
            var go = PlayCell(state == GoldenCell.GState.WOOD ? "Wood" : "Gold", holder, x, y, 0.5f, "Untagged");
            var gTexture = PlaySpriteRenderer(go, state == GoldenCell.GState.WOOD ? "cell_wood" : "cell_gold");
            var star = Obj("MainStar", go);
            PlaySpriteRenderer(star, "gold_star");
            Add<Animation>(star);
            Add<ParticleSystem>(star);
            var gold = Add<GoldenCell>(go);
            gold.state = state;
            gold.gSptirtes = new[] { PlaySprite("cell_gold"), PlaySprite("cell_wood") };
            gold.gTexture = gTexture;
            gold.breakingWoodPref = playWoodEffect;
            gold.mainStar = star.transform;
            gold.starBurst = playStarBurst.transform;
        }

        /// <summary>A rock ("box"): breaks when a match is next to it; a double rock takes two.</summary>
        static void PlayRock(GameObject holder, int x, int y, Rock.RState state)
        {
            var go = PlayCell(state == Rock.RState.ROCK2 ? "Rock2" : "Rock", holder, x, y, 0f, Board.tagRock);
            var rTexture = PlaySpriteRenderer(go, state == Rock.RState.ROCK2 ? "rock_2" : "rock_1");
            var col = Add<BoxCollider>(go);
            col.size = new Vector3(1f, 1f, 0.2f);
            var rock = Add<Rock>(go);
            rock.state = state;
            rock.rSprites = new[] { PlaySprite("rock_1"), PlaySprite("rock_2") };
            rock.rTexture = rTexture;
            rock.destroyingEffect = playRockEffect;
        }

        /// <summary>A border: a hole in the board (isTrigger: jewels fall through it) or a wall (jewels stay above it,
        /// and a gadget that lands on it is won).</summary>
        static void PlayBorder(GameObject holder, int x, int y, bool hole)
        {
            var go = PlayCell(hole ? "Hole" : "Wall", holder, x, y, 0f, Board.tagBorder);
            if (!hole) PlaySpriteRenderer(go, "wall");
            Add<Border>(go).isTrigger = hole;
        }

        /// <summary>A gadget on the board: it falls with the jewels and becomes a bonus when it reaches the bottom.</summary>
        static void PlayGadget(GameObject holder, int x, int y, Gadget.GType type)
        {
            var go = PlayCell("Gadget", holder, x, y, 0f, Board.tagGadget);
            PlaySpriteRenderer(go, PlayBonusSprites[(int)type]);
            var col = Add<BoxCollider>(go);
            col.size = new Vector3(1f, 1f, 0.2f);
            var star = Obj("MainStar", go);
            PlaySpriteRenderer(star, "gadget_star");
            var hover = Obj("Hover", go, false);
            PlaySpriteRenderer(hover, "gadget_hover");
            var gadget = Add<Gadget>(go);
            gadget.gType = type;
            gadget.destroyingEffectPref = playGadgetEffect;
            gadget.mainStar = star.transform;
            gadget.hoverEffect = hover;
            var sprites = new Sprite[PlayBonusSprites.Length];
            for (int i = 0; i < sprites.Length; i++) sprites[i] = PlaySprite(PlayBonusSprites[i]);
            gadget.sprites = sprites;
        }

        /// <summary>The six holders a board keeps its cells in, in the order Board.GetHolders reads them by name.</summary>
        static GameObject[] PlayBoardHolders(GameObject root)
        {
            string[] names = { "Background", "Borders", "Gold", "Jewels", "Gadgets", "Blicks" };
            var holders = new GameObject[names.Length];
            for (int i = 0; i < names.Length; i++) holders[i] = Obj(names[i], root);
            return holders;
        }

        // ---------------------------------------------------------------- match-3 boards

        /// <summary>
        /// A match-3 level: an 8x8 rectangle of cells whose goal is the gold under the jewels. From chapter 1 level 4 a
        /// gadget waits in the top row; from chapter 2 rocks stand on the board (double rocks from chapter 4), gold may be
        /// wood first (level 2 on); from chapter 2 level 3 the corners are holes, from chapter 3 a 3x3 hole takes the
        /// top-left corner and some jewels are frozen (twice from chapter 5), from chapter 6 two walls stand in the middle.
        /// The jewels themselves are made by the board (Board.ResetJewels) on every cell with a background.
        /// </summary>
        static GameObject BuildMatch3Board(int chapter, int level)
        {
            const int sizeX = 8, sizeY = 8;
            var root = Host.NewPrefab("Board (" + chapter + "-" + level + ")");
            root.tag = "Match3Board";
            GameObject[] h = PlayBoardHolders(root);
            GameObject background = h[0], borders = h[1], gold = h[2], jewels = h[3], gadgets = h[4], blicks = h[5];

            // What stands on each cell: ' ' jewel, 'H' hole, 'W' wall, 'R' rock, 'D' double rock, 'I' ice, 'J' double ice, 'G' gadget.
            var cells = new char[sizeX, sizeY];
            for (int x = 0; x < sizeX; x++)
                for (int y = 0; y < sizeY; y++)
                    cells[x, y] = ' ';

            if (chapter >= 2 && (chapter > 2 || level >= 3))
            {
                cells[0, 0] = 'H'; cells[sizeX - 1, 0] = 'H'; cells[0, sizeY - 1] = 'H'; cells[sizeX - 1, sizeY - 1] = 'H';
            }
            if (chapter >= 3)
                for (int x = 0; x < 3; x++)
                    for (int y = sizeY - 3; y < sizeY; y++)
                        cells[x, y] = 'H';
            if (chapter >= 6)
            {
                cells[3, 4] = 'W'; cells[4, 4] = 'W';
            }
            if (chapter >= 2)
            {
                int rocks = 2 + (level + chapter) % 3 * 2;
                var rockPlaces = new[] { new Vector2(1, 1), new Vector2(6, 1), new Vector2(1, 4), new Vector2(6, 4), new Vector2(3, 6), new Vector2(4, 6) };
                for (int i = 0; i < rocks && i < rockPlaces.Length; i++)
                    if (cells[(int)rockPlaces[i].x, (int)rockPlaces[i].y] == ' ')
                        cells[(int)rockPlaces[i].x, (int)rockPlaces[i].y] = chapter >= 4 && i % 2 == 1 ? 'D' : 'R';
            }
            if (chapter >= 3)
            {
                var icePlaces = new[] { new Vector2(2, 2), new Vector2(5, 2), new Vector2(2, 5), new Vector2(5, 5) };
                int ice = 2 + level % 3;
                for (int i = 0; i < ice && i < icePlaces.Length; i++)
                    if (cells[(int)icePlaces[i].x, (int)icePlaces[i].y] == ' ')
                        cells[(int)icePlaces[i].x, (int)icePlaces[i].y] = chapter >= 5 && i % 2 == 0 ? 'J' : 'I';
            }
            if (chapter > 1 || level >= 4)
                cells[sizeX - 2, sizeY - 1] = 'G';

            // Gold: a band in the middle rows, wider with the level; wood first from chapter 2 level 2.
            int goldCount = System.Math.Min(4 + level + chapter, 20);
            int placed = 0;
            int[] goldRows = { 3, 2, 1, 4 };
            for (int r = 0; r < goldRows.Length && placed < goldCount; r++)
            {
                int y = goldRows[r];
                for (int x = 1; x < sizeX - 1 && placed < goldCount; x++)
                {
                    if (cells[x, y] != ' ') continue;
                    bool wood = chapter >= 2 && (chapter > 2 || level >= 2) && (x + y + level) % 3 == 0;
                    PlayGoldCell(gold, x, y, wood ? GoldenCell.GState.WOOD : GoldenCell.GState.GOLD);
                    placed++;
                }
            }

            for (int y = 0; y < sizeY; y++)
            {
                for (int x = 0; x < sizeX; x++)
                {
                    char c = cells[x, y];
                    if (c != 'H' && c != 'W') PlayBackgroundCell(background, x, y);
                    switch (c)
                    {
                        case 'H': PlayBorder(borders, x, y, true); break;
                        case 'W': PlayBorder(borders, x, y, false); break;
                        case 'R': PlayRock(borders, x, y, Rock.RState.ROCK1); break;
                        case 'D': PlayRock(borders, x, y, Rock.RState.ROCK2); break;
                        case 'G': PlayGadget(gadgets, x, y, (Gadget.GType)((chapter - 1 + level) % 8)); break;
                        case 'I':
                        case 'J':
                            var ice = PlayCell("Jewel", jewels, x, y, 0f, Board.tagJewel);
                            PlayJewelParts(ice, c == 'J' ? Jewel.JState.FROZEN2 : Jewel.JState.FROZEN1, null);
                            break;
                    }
                }
            }

            var board = Add<Board>(root);
            board.boardSizeX = sizeX;
            board.boardSizeY = sizeY;
            board.hintDelay = 5;
            board.jewelItemPref = playJewelPrefab;
            board.blickPref = playBlickPrefab;
            board.jSprites = (Sprite[])playJewelSprites.Clone();
            board.backgroundHolder = background.transform;
            board.borderHolder = borders.transform;
            board.goldHolder = gold.transform;
            board.jewelsHolder = jewels.transform;
            board.gadgetHolder = gadgets.transform;
            board.blicksHolder = blicks.transform;
            return root;
        }

        // ---------------------------------------------------------------- memory mini-game boards

        /// <summary>The last level of a chapter: the memory game, 3x2 cards in chapters 1-3, 4x2 in 4-6, 4x3 in 7-9.</summary>
        static GameObject BuildMemoryBoard(int chapter, int level)
        {
            var root = Host.NewPrefab("Board (" + chapter + "-" + level + ")");
            root.tag = "MiniGameBoard";
            var mini = Add<MiniGameBoard>(root);
            mini.cardsX = chapter <= 3 ? 3 : 4;
            mini.cardsY = chapter <= 6 ? 2 : 3;
            mini.cardPref = playCardPrefab;
            var pictures = new Sprite[PlayCardPictures.Length];
            for (int i = 0; i < pictures.Length; i++) pictures[i] = PlaySprite(PlayCardPictures[i]);
            mini.sprites = pictures;
            return root;
        }

        // ---------------------------------------------------------------- puzzle boards

        /// <summary>
        /// Puzzle n: 1 + (n - 1) / 5 blocks (1 to 10) in up to three stacks, three columns wide each. A block is two rows
        /// of three jewels of two colours a and b, one column (the "key", 0..2) crossed:
        ///     row 1:  b b a        (key column 2)
        ///     row 0:  a a b
        /// Swapping the key column's two jewels makes rows a a a and b b b, which both go at once; the blocks above fall
        /// two rows, whole. A block's columns hold two different colours, so stacked blocks never line up three in a
        /// column, and neighbouring stacks use different colours (red, green, blue / yellow, purple, white), so rows never
        /// match across stacks: every block goes with its own swap, in any order, and the board is cleared. A wrong swap
        /// can break a block for good (then "you lose", and Undo or Reset help).
        /// </summary>
        static GameObject BuildPuzzleBoard(int n)
        {
            int blocks = 1 + (n - 1) / 5;
            int stacks = System.Math.Min(3, blocks);
            var heights = new int[stacks];
            for (int b = 0; b < blocks; b++) heights[b % stacks]++;
            int maxHeight = 0;
            foreach (int hgt in heights) maxHeight = System.Math.Max(maxHeight, hgt);
            int sizeX = 3 * stacks, sizeY = 2 * maxHeight;

            var root = Host.NewPrefab("Puzzle (" + n + ")");
            GameObject[] h = PlayBoardHolders(root);
            GameObject background = h[0], borders = h[1], gold = h[2], jewels = h[3], gadgets = h[4], blicks = h[5];

            for (int y = 0; y < sizeY; y++)
                for (int x = 0; x < sizeX; x++)
                    PlayBackgroundCell(background, x, y);

            for (int s = 0; s < stacks; s++)
            {
                int set = s % 2 == 0 ? 0 : 3;
                for (int k = 0; k < heights[s]; k++)
                {
                    int a = set + (k + n) % 3, b = set + (k + n + 1) % 3;
                    int key = (n + s * 2 + k) % 3;
                    for (int col = 0; col < 3; col++)
                    {
                        int x = s * 3 + col, y = k * 2;
                        PuzzleJewel(jewels, x, y, col == key ? b : a);
                        PuzzleJewel(jewels, x, y + 1, col == key ? a : b);
                    }
                }
            }

            var puzzle = Add<PuzzleBoard>(root);
            puzzle.boardSizeX = sizeX;
            puzzle.boardSizeY = sizeY;
            puzzle.hintDelay = 5;
            puzzle.jewelItemPref = playJewelPrefab;
            puzzle.blickPref = playBlickPrefab;
            puzzle.jSprites = (Sprite[])playJewelSprites.Clone();
            puzzle.selectedJewels = new List<Jewel>();
            // PuzzleBoard does not look its holders up by name: they are set here, as the prefab holds them.
            puzzle.backgroundHolder = background.transform;
            puzzle.borderHolder = borders.transform;
            puzzle.goldHolder = gold.transform;
            puzzle.jewelsHolder = jewels.transform;
            puzzle.gadgetHolder = gadgets.transform;
            puzzle.blicksHolder = blicks.transform;
            return root;
        }

        static void PuzzleJewel(GameObject holder, int x, int y, int colour)
        {
            var go = PlayCell("Jewel", holder, x, y, 0f, Board.tagJewel);
            PlayJewelParts(go, Jewel.JState.NORMAL, playJewelMaterials[colour]);
        }
    }
}
