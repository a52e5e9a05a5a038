/*
 * Runs a place-value tapping game as a state machine: Menu picks a difficulty, Playing spawns
 * numbers that drift up the screen and scores taps against a target digit and column, HighScores
 * asks for a name when the score beats the ninth entry, and Credits leads back to Menu. One
 * countdown, stateTime, is reset on each transition and gates taps, so each screen ignores input
 * for a few seconds. Layout uses 1024x768 units multiplied by scale when drawing, and touch points
 * are divided by scale before hit tests. The nine-entry leaderboard stays sorted highest first and
 * is saved as name~score lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using System.IO;
using Android.Util;
using Android.App;
using Android.Views;
using Android.Widget;

namespace PlaceValueChallenge
{
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Set once the entered name has been merged and saved, so the HighScores state does this
        /// only once per game.
        /// </summary>
        bool scoresUpdated;
        
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        Texture2D titlePage;
        Texture2D gameOver;
        Texture2D white;
        Texture2D[] backgrounds;
        bool bgsLoaded;
        int activeBackground;
        Texture2D creditsTex;
        SpriteFont numberFont;
        SpriteFont countDownFont;
        State state = State.Menu;

        TextInput textInput;
        

        /// <summary>
        /// Seconds left on the current state's countdown, decremented every Update in every state.
        /// While Playing it is the remaining play time; in the other states it is a delay before
        /// taps are accepted. Starting at 1 makes the first menu tap wait one second.
        /// </summary>
        float stateTime = 1;
        /// <summary>
        /// Green level of the target bar's flash. NewTask sets it to 0 and Playing adds 10 per
        /// update up to 255, so at about 30 updates a second the bar fades from green back to white
        /// in about 26 updates.
        /// </summary>
        int fader = 255;
        float score = 0;
        float gameLength = 120; //Seconds
        /// <summary>
        /// Set from the chosen menu button: maxPlaces bounds the digits of spawned numbers and the
        /// target columns, and gameSpeed sets how fast numbers drift.
        /// </summary>
        int maxPlaces = 3;
        int gameSpeed = 10;
        /// <summary>
        /// Seconds until the next random background change during play.
        /// </summary>
        float bgTimer;

        /// <summary>
        /// The digit times its column's power of ten, e.g. 7 in the hundreds gives 700;
        /// currentTargetValue is the bare digit and currentTargetPlace the column counted from 1
        /// for units.
        /// </summary>
        int currentTargetPlaceValue = 10;
        int currentTargetValue = 1;
        int currentTargetPlace = 1;
        string currentTargetText = "";

        KeyboardState oldKB;

        /// <summary>
        /// Numbers on screen. They are not registered as game components, so Update and Draw here
        /// drive them, and removing one also disposes it.
        /// </summary>
        List<Number> numbers = new List<Number>();
        /// <summary>
        /// Menu hit areas in screen pixels; the index, not the on-screen order, picks the
        /// difficulty.
        /// </summary>
        Rectangle[] buttons = new Rectangle[4];

        Random rand;

        SoundEngineWP7 soundEngine;

        /// <summary>
        /// One name~score line per leaderboard entry, kept in the user profile folder.
        /// </summary>
        string highScoresFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "highScores.txt");
        /// <summary>
        /// Holds nine entries once Initialize has run, sorted highest first; index 8 is the lowest
        /// and is the one replaced by any new entry.
        /// </summary>
        List<HighScore> highScores;

        public Vector2 scale;

        public Game1()
            : base()
        {
            graphics = new GraphicsDeviceManager(this);
            DisplayMetrics displayMetrics = new DisplayMetrics();
            Game.Activity.WindowManager.DefaultDisplay.GetMetrics(displayMetrics);

            graphics.PreferredBackBufferWidth = displayMetrics.WidthPixels;
            graphics.PreferredBackBufferHeight = displayMetrics.HeightPixels;
            if (graphics.PreferredBackBufferWidth < graphics.PreferredBackBufferHeight)
            {
                graphics.PreferredBackBufferWidth = displayMetrics.HeightPixels;
                graphics.PreferredBackBufferHeight = displayMetrics.WidthPixels;
            }

            graphics.SupportedOrientations = DisplayOrientation.LandscapeLeft | DisplayOrientation.LandscapeRight;

            graphics.ApplyChanges();
            graphics.IsFullScreen = true;
            // Layout is authored for 1024x768; scale maps it to the screen, e.g. 1280x800 gives
            // (1.25, 1.0417). It uses the landscape buffer size, not the raw metrics.
            scale = new Vector2(graphics.PreferredBackBufferWidth / 1024.0f, graphics.PreferredBackBufferHeight / 768.0f);

            Content.RootDirectory = "Content";
            // 333333 ticks is about 33.3 ms, so Update runs about 30 times a second; number
            // movement is applied per update, so its speed is tied to this rate.
            TargetElapsedTime = TimeSpan.FromTicks(333333);

            rand = new Random();
        }

        protected override void Initialize()
        {
            // Nine placeholders give LoadScores and the HighScores state a fixed index 8 to
            // replace, even when no saved file exists.
            highScores = new List<HighScore>(9);
            for (int i = 0; i < 9; i++)
                highScores.Add(new HighScore("AAA", 0));
            highScores.Sort();
            highScores.Reverse();

            LoadScores();

            highScores.Sort();
            highScores.Reverse();

            base.Initialize();
        }

        void LoadScores()
        {
            try
            {
                // A missing or unreadable file throws here and is caught below, leaving the
                // placeholders in place.
                string[] lines = File.ReadAllLines(highScoresFile);
                if (lines.Length > 0)
                {
                    foreach (string highScore in lines)
                    {
                        // Lines that don't split into exactly two parts are skipped.
                        string[] parts = highScore.Split('~');
                        if (parts.Length == 2)
                        {
                            // A non-numeric score throws, and the catch below ends loading at that
                            // line while keeping the entries already merged.
                            int val = Convert.ToInt32(parts[1]);

                            // Each loaded entry replaces the current lowest one whatever its
                            // score, and the list is then re-sorted highest first, so the count
                            // stays at nine.
                            highScores.RemoveAt(8);
                            highScores.Add(new HighScore(parts[0], val));
                            highScores.Sort();
                            highScores.Reverse();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception loading HighScore: " + e.Message);
            }
        }

        void SaveScores()
        {
            string[] scores = new string[9];
            for (int i = 0; i < highScores.Count; i++)
            {
                // Tildes in names become hyphens so every line splits back into exactly two parts
                // in LoadScores.
                scores[i] = highScores[i].Name().Replace('~', '-') + "~" + highScores[i].Score().ToString();
            }

            try
            {
                File.WriteAllLines(highScoresFile, scores);
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception saving HighScore: " + e.Message);
            }
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            countDownFont = Content.Load<SpriteFont>("Timer");
            numberFont = Content.Load<SpriteFont>("NumberFont");
            titlePage = Content.Load<Texture2D>(@"Intro\IntroScreen");
            gameOver = Content.Load<Texture2D>(@"Highscores\HighScores1");
            // Ten slots, filled later by LoadBackgrounds; activeBackground starts within 0 to 5
            // and is re-picked over all ten when play starts.
            backgrounds = new Texture2D[10];
            activeBackground = rand.Next(0, 6);
            creditsTex = Content.Load<Texture2D>(@"Credits\credits1");

            soundEngine = new SoundEngineWP7(this);
            Components.Add(soundEngine);
            soundEngine.LoadContent(this);
            MediaPlayer.Volume = 0.5f;

            // A 1x1 white texture that is stretched and tinted to draw solid rectangles.
            white = new Texture2D(GraphicsDevice, 1, 1);
            white.SetData(new Color[] { Color.White });
            
            // In Update, buttons[i] gives gameSpeed 10 + 5i and maxPlaces i + 2, capped at 5. For
            // example, buttons[3], second from the top, gives speed 25 and five places.
            buttons[0] = new Rectangle((int)(460 * scale.X), (int)(240 * scale.Y), (int)(160* scale.X), (int)(70*scale.Y));
            buttons[3] = new Rectangle((int)(460 * scale.X), (int)(320 * scale.Y), (int)(170 * scale.X), (int)(70 * scale.Y));
            buttons[1] = new Rectangle((int)(460 * scale.X), (int)(392 * scale.Y), (int)(200 * scale.X), (int)(60 * scale.Y));
            buttons[2] = new Rectangle((int)(460 * scale.X), (int)(454 * scale.Y), (int)(200 * scale.X), (int)(60 * scale.Y));
        }

        protected override void UnloadContent()
        {
            
        }

        private void LoadBackgrounds()
        {
            // Loads Background1 to Background10 once; later calls do nothing.
            if (!bgsLoaded)
                for (int i = 0; i < backgrounds.Length; i++)
                    backgrounds[i] = Content.Load<Texture2D>(@"Backgrounds\Background" + (i + 1));
            bgsLoaded = true;
        }

        protected override void Update(GameTime gameTime)
        {
            stateTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                Exit();

            TouchCollection touch = TouchPanel.GetState();

            // Whenever music is not playing, a random one of the two songs is requested; PlaySong
            // resumes instead if the player is paused.
            if (MediaPlayer.State != MediaState.Playing)
            {
                soundEngine.PlaySong(rand.Next(0, 2));
            }

            switch (state)
            {
                case State.Menu:
                    // On first launch, backgrounds load once after the title has shown for about
                    // 0.7 s, so they are ready before a tap can start play.
                    if (stateTime < 0.3 && !bgsLoaded)
                        LoadBackgrounds();
                    if (Click(touch) && stateTime < 0.0f)
                    {
                        // The touch point stays in screen pixels to match the scaled button
                        // rectangles.
                        Point pos = new Point((int)touch[0].Position.X, (int)touch[0].Position.Y);
                        for (int i = 0; i < buttons.Length; i++)
                        {
                            if (buttons[i].Contains(pos))
                            {
                                gameSpeed = 10 + (i * 5);
                                maxPlaces = i + 2;
                                maxPlaces = Math.Min(5, maxPlaces);
                                state = State.Playing;
                                stateTime = gameLength;
                                score = 0;
                                NewTask();
                                activeBackground = rand.Next(0, backgrounds.Length);
                                bgTimer = 10.0f;
                                soundEngine.PlaySound("good");
                                // Leaves the button loop once a difficulty has been chosen.
                                break;
                            }
                        }
                    }
                    break;
                case State.Playing:
                    fader += 10;
                    fader = Math.Min(255, fader);

                    // The background changes every 10 seconds of play; adding 10 instead of
                    // assigning it keeps any overshoot from shifting the interval.
                    if (bgTimer < 0.0f)
                    {
                        bgTimer += 10;
                        activeBackground = rand.Next(0, backgrounds.Length);
                    }

                    bgTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;

                    if (stateTime < 0.0f)
                    {
                        // Time is up; the high score screen then waits 5 seconds before a tap can
                        // leave it.
                        state = State.HighScores;
                        stateTime = 5.0f;
                        scoresUpdated = false;
                    }
                    else if (Click(touch))
                    {
                        Number hit = null;

                        foreach (Number n in numbers)
                        {
                            // Converted to 1024x768 layout units, because Number.location is
                            // stored unscaled.
                            int x = (int)(touch[0].Position.X / scale.X);
                            int y = (int)(touch[0].Position.Y / scale.Y);

                            // Only the first number under the tap counts. A right one adds 10 and
                            // starts a new task, a wrong one takes 10 off, and either way it is
                            // removed below.
                            if (n.Collides(x, y))
                            {
                                hit = n;
                                if (n.isCorrect(currentTargetPlaceValue))
                                {
                                    score += 10;
                                    soundEngine.PlaySound("good");
                                    NewTask();
                                }
                                else
                                {
                                    score -= 10;
                                    soundEngine.PlaySound("bad");
                                }
                                break;
                            }
                        }

                        // Removed after the loop because changing the list inside foreach would
                        // throw.
                        if (hit != null)
                        {
                            numbers.Remove(hit);
                            hit.Dispose();
                        }
                    }

                    //Add Number
                    if (rand.Next(0, 50) < 1)
                        AddNumber();
                    // At most one number that has risen above y = -100 is removed per update, the
                    // last one found; any others go on later updates.
                    Number remove = null;

                    foreach (Number n in numbers)
                    {
                        n.Update(gameTime);

                        if (n.position.Y < -100)
                            remove = n;
                    }

                    if (remove != null)
                    {
                        numbers.Remove(remove);
                        remove.Dispose();
                    }

                    // The score also grows by one point per second survived.
                    score += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    break;

                case State.HighScores:
                    // A name is asked for only when the score beats the lowest of the nine
                    // entries. While the dialog is open, stateTime is held at 4, so the tap prompt
                    // appears 4 seconds after the dialog closes.
                    if (score > highScores[8].Score() && textInput == null)
                    {
                        textInput = new TextInput("Player", "Name");
                    }
                    else if (textInput != null && !textInput.textReturned)
                    {
                        stateTime = 4.0f;
                    }
                    else if (textInput != null && textInput.textReturned && !scoresUpdated)
                    {
                        // Replaces the lowest entry with the new one, score truncated to int, then
                        // re-sorts highest first and saves; scoresUpdated limits this to once.
                        highScores.RemoveAt(8);
                        highScores.Add(new HighScore(textInput.resultString, (int)score));
                        highScores.Sort();
                        highScores.Reverse();
                        SaveScores();
                        scoresUpdated = true;
                    }
                    if (Click(touch) && stateTime < 0.0f)
                    {
                        state = State.Credits;
                        stateTime = 4.0f;
                        // Cleared so the next game's high score check can open a new dialog.
                        textInput = null;
                    }
                    break;

                case State.Credits:
                    if (Click(touch) && stateTime < 0.0f)
                    {
                        state = State.Menu;
                        // Back at the menu, the buttons ignore taps for the next 4 seconds.
                        stateTime = 4.0f;
                    }
                    break;
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Adds a random digit from 0 to 9 for each column from avoidColumn up to maxPlaces - 1,
        /// where column i is worth 10^i. For example, maxPlaces 3 and avoidColumn 1 give tens and
        /// hundreds digits, up to 990. If avoidColumn is not below maxPlaces, the result is 0.
        /// </summary>
        private int addValues(int avoidColumn)
        {
            int value = 0;

            for (int i = avoidColumn; i < maxPlaces; i++)
                value += (rand.Next(0, 10) * (int)(Math.Max(1, Math.Pow(10, i))));
            
            return value;
        }

        /// <summary>
        /// Called on about one update in 50 during play. Three times in ten it builds a number with
        /// the target digit in the target column, random lower digits from the range and random
        /// higher digits from addValues. Otherwise the number is anything from 10 up to
        /// 10^(maxPlaces+1) - 1, which may still match by chance.
        /// </summary>
        private void AddNumber()
        {
            int value = 0;

            if (rand.Next(0, 10) < 3)
            {
                switch (currentTargetPlace)
                {
                    case 1:
                        value = currentTargetValue;
                        value += addValues(1);
                        break;
                    case 2:
                        // For the tens column with target 4 this picks 40 to 49: the digit sits in
                        // the tens and the units digit is random.
                        value = rand.Next(currentTargetValue * 10, (currentTargetValue + 1) * 10);
                        value += addValues(2);
                        break;
                    case 3:
                        value = rand.Next(currentTargetValue * 100, (currentTargetValue + 1) * 100);
                        value += addValues(3);
                        break;
                    case 4:
                        value = rand.Next(currentTargetValue * 1000, (currentTargetValue + 1) * 1000);
                        value += addValues(4);
                        break;
                    case 5:
                        value = rand.Next(currentTargetValue * 10000, (currentTargetValue + 1) * 10000);
                        value += addValues(5);
                        break;
                    case 6:
                        value = rand.Next(currentTargetValue * 100000, (currentTargetValue + 1) * 100000);
                        value += addValues(6);
                        break;
                }
                Console.WriteLine("Generated: " + value + " VALID");
            }
            else
            {
                // With maxPlaces 3 this gives 10 to 9999.
                value = rand.Next(10, (int)(Math.Pow(10, (maxPlaces + 1))));
                Console.WriteLine("Generated: " + value + " RANDOM");
            }

            Number n = new Number(this);
            n.value = value;
            // Starts at a random x on the top edge of the target bar, in layout units.
            n.position = new Vector2(rand.Next(0, 1024), 700);
            // x runs from -20 to -1 and y upward from 10 to gameSpeed*10 - 1, so numbers always
            // drift up and left. After normalizing, each step is gameSpeed * 0.1 layout units per
            // update, e.g. 1.0 at speed 10 and 2.5 at speed 25.
            n.direction = new Vector2(rand.Next(0, 20) - 20, -rand.Next(10, gameSpeed*10));
            n.direction.Normalize();
            n.direction *= gameSpeed * 0.1f;
            numbers.Add(n);
        }

        private void NewTask()
        {
            fader = 0;
            // The digit is 1 to 9, never 0, and place runs from 0 to maxPlaces, so the column can
            // lie one beyond maxPlaces digits. For example, digit 7 and place 2 make the target
            // 700, currentTargetPlace 3, and text naming the hundreds column.
            currentTargetPlaceValue = rand.Next(1, 10);
            currentTargetValue = currentTargetPlaceValue;
            int place = rand.Next(0, maxPlaces+1);
            currentTargetPlace = place + 1;

            for (int i = 0; i < place; i++)
                currentTargetPlaceValue *= 10;
            currentTargetText = "Find numbers with a " + currentTargetValue + " in the ";

            switch (place)
            {
                case 0:
                    currentTargetText += "units column";
                    break;
                case 1:
                    currentTargetText += "tens column";
                    break;
                case 2:
                    currentTargetText += "hundreds column";
                    break;
                case 3:
                    currentTargetText += "thousands column";
                    break;
                case 4:
                    currentTargetText += "ten-thousands column";
                    break;
                case 5:
                    currentTargetText += "hundred-thousands column";
                    break;
            }
        }

        /// <summary>
        /// A tap counts when the first touch point is reported released, so it fires on lift and
        /// ignores other fingers.
        /// </summary>
        private bool Click(TouchCollection touch)
        {
            if (touch.Count > 0)
                if (touch[0].State == TouchLocationState.Released)
                    return true;
            return false;
        }

        private bool Press(KeyboardState kb, Keys key)
        {
            // True only when key is up in oldKB and down in kb.
            if (oldKB.IsKeyUp(key) && kb.IsKeyDown(key))
                return true;
            return false;
        }

        protected override void Draw(GameTime gameTime)
        {
            Vector2 textPos, move;
            // An offset circling at a radius of 30 layout units, one turn every 2π seconds, used
            // to move the credits prompt.
            move = new Vector2((float)Math.Sin(gameTime.TotalGameTime.TotalSeconds), (float)Math.Cos(gameTime.TotalGameTime.TotalSeconds))*30.0f;
            GraphicsDevice.Clear(Color.Green);

            spriteBatch.Begin();
            switch (state)
            {
                case State.Menu:
                    spriteBatch.Draw(titlePage, new Rectangle(0, 0, (int)(1024 * scale.X), (int)(768 * scale.Y)), Color.White);
                    // Solid white over each button area while the menu countdown is still running.
                    if (stateTime > 0.0f)
                        foreach (Rectangle r in buttons)
                            spriteBatch.Draw(white, r, Color.White);
                    break;
                case State.Playing:
                    // The background fills the band between the top bar (0 to 68) and the target
                    // bar (700 to 768).
                    spriteBatch.Draw(backgrounds[activeBackground], new Rectangle(0, (int)(68 * scale.Y), (int)(1024 * scale.X), (int)(632*scale.Y)), Color.White);
                    foreach (Number n in numbers)
                        n.Draw(spriteBatch, numberFont);
                    spriteBatch.Draw(white, new Rectangle(0, 0, (int)(1024*scale.X), (int)(68*scale.Y)), Color.Black);
                    spriteBatch.DrawString(countDownFont, "Seconds Remaining:" + stateTime.ToString("000.00"), new Vector2(350, 3) * scale.Y, Color.Red, 0.0f, Vector2.Zero, scale.Y * 1.125f, SpriteEffects.None, 0.0f);
                    spriteBatch.DrawString(numberFont, "Score: " + score.ToString("0."), new Vector2(10, 3) * scale, Color.Red, 0.0f, Vector2.Zero, scale.Y * 1.125f, SpriteEffects.None, 0.0f);
                    // Tinted green right after a new task, fading back to white as fader returns
                    // to 255.
                    spriteBatch.Draw(white, new Rectangle(0, (int)(700 * scale.Y), (int)(1024 * scale.X), (int)(68 * scale.Y)), new Color(fader, 255, fader));
                    spriteBatch.DrawString(numberFont, currentTargetText, new Vector2(30, 710) * scale, Color.Black, 0.0f, Vector2.Zero, 0.7875f * scale.Y, SpriteEffects.None, 0.0f);
                    break;
                case State.HighScores:
                    spriteBatch.Draw(gameOver, new Rectangle(0, 0, (int)(1024 * scale.X), (int)(768 * scale.Y)), Color.LightGray);
                    textPos = numberFont.MeasureString("You scored " + score.ToString("0.") + " points!!!!!") * 1.125f * scale;
                    spriteBatch.DrawString(numberFont, "You scored " + score.ToString("0.") + " points!!!!!", new Vector2(110, 155) * scale, Color.Red, 0.0f, Vector2.Zero, scale.Y * 1.125f, SpriteEffects.None, 0.0f);
                    Vector2 rankPos = new Vector2(270, 335) * scale;
                    // Shows only the top eight of the nine stored entries, 52 layout units apart;
                    // the ninth remains the threshold for a new entry.
                    for (int i = 0; i < 8; i++)
                    {
                        spriteBatch.DrawString(numberFont, (i + 1).ToString() + " " + highScores[i].Name(), rankPos, Color.Yellow, 0.0f, Vector2.Zero, scale.Y, SpriteEffects.None, 0.0f);
                        spriteBatch.DrawString(numberFont, highScores[i].Score().ToString(), rankPos + new Vector2(360, 10) * scale, Color.Yellow, 0.0f, Vector2.Zero, scale.Y, SpriteEffects.None, 0.0f);
                        rankPos.Y += 52.0f * scale.Y;
                    }
                    if (stateTime < 0.0f)
                    {
                        Vector2 exit = numberFont.MeasureString("Tap the screen to exit") * scale;
                        // A light gray box sized to the measured prompt sits behind its text.
                        spriteBatch.Draw(white, new Rectangle((int)(180 * scale.X), (int)(230 * scale.Y), (int)exit.X, (int)exit.Y), Color.LightGray);
                        spriteBatch.DrawString(numberFont, "Tap the screen to exit", new Vector2(180, 230) * scale, Color.Blue, 0.0f, Vector2.Zero, scale.Y, SpriteEffects.None, 0.0f);
                    }
                    break;
                case State.Credits:
                    spriteBatch.Draw(creditsTex, new Rectangle(0, 0, (int)(1024 * scale.X), (int)(768 * scale.Y)), Color.White);
                    if (stateTime < 0.0f)
                    {
                        textPos = numberFont.MeasureString("Tap to continue playing") * 1.125f * scale;
                        spriteBatch.Draw(white, new Rectangle((int)((100 + move.X) * scale.X), (int)((300 + move.Y) * scale.Y), (int)textPos.X, (int)textPos.Y), Color.White);
                        spriteBatch.DrawString(numberFont, "Tap to continue playing", (new Vector2(100, 300) + move) * scale, Color.Red, 0.0f, Vector2.Zero, scale.Y * 1.125f, SpriteEffects.None, 0.0f);
                    }
                    break;
            }

            spriteBatch.End();
            base.Draw(gameTime);
        }

        /// <summary>
        /// Called from the activity's lifecycle handlers; these hooks only log or do nothing.
        /// </summary>
        public void OnPause()
        {
            Console.WriteLine("Pausing!");
        }

        public void OnStart()
        {

        }

        public void OnStop()
        {

        }
        public void OnResume()
        {
            Console.WriteLine("Resuming!");
        }

        private enum State { Menu, Playing, HighScores, TakingInput, Credits }
    }

    /// <summary>
    /// A number floating on screen. Game1 moves it each update by direction and hit-tests taps
    /// against location, both in 1024x768 layout units, then draws it scaled.
    /// </summary>
    public class Number : GameComponent
    {
        Game1 game;

        public Vector2 position;
        public Vector2 direction;
        public Rectangle location;
        Texture2D white;
        
        public int value = 0;

        public Number(Game1 game)
            : base(game)
        {
            location = new Rectangle();
            this.game = game;
            // Each Number makes its own 1x1 texture, released in Dispose when Game1 removes the
            // number.
            white = new Texture2D(game.GraphicsDevice, 1, 1);
            white.SetData(new Color[] { Color.White });
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                white.Dispose();
            base.Dispose(disposing);
        }

        public bool Collides(int x, int y)
        {
            Point p = new Point(x, y);
            // Width and height are set in Draw, so before the first Draw the rectangle is empty
            // and no tap hits.
            if (this.location.Contains(p))
                return true;
            return false;
        }

        public bool isCorrect(int value)
        {
            // Compares the target's leading digit with the digit in the same column of this
            // number, counted from the right. For example, target 700 against 5732 gives leftPad
            // 1, and check[1] is '7', so the result is true. A number with fewer digits than the
            // target never matches.
            string inquiring = value.ToString();
            string check = this.value.ToString();

            if (inquiring.Length <= check.Length)
            {
                int leftPad = check.Length - inquiring.Length;
                if (inquiring[0] == check[leftPad])
                {
                    return true;
                }
            }
            return false;
        }

        public override void Update(GameTime gameTime)
        {
            position += direction;

            location.X = (int)position.X;
            location.Y = (int)position.Y;
            base.Update(gameTime);
        }

        public void Draw(SpriteBatch spriteBatch, SpriteFont font)
        {
            // Measured unscaled, so location stays in layout units for Collides, while the box and
            // text drawn here are scaled.
            Vector2 size = font.MeasureString(value.ToString());

            location.Width = (int)size.X;
            location.Height = (int)size.Y;

            Rectangle r = new Rectangle((int)(location.X * game.scale.X), (int)(location.Y * game.scale.Y), (int)(location.Width * game.scale.X), (int)(location.Height * game.scale.Y));

            spriteBatch.Draw(white, r, Color.White);
            spriteBatch.DrawString(font, value.ToString(), position * game.scale, Color.Black, 0.0f, Vector2.Zero, game.scale.Y, SpriteEffects.None, 0.0f);
        }
    }

    /// <summary>
    /// A sound name paired with its SoundEffect, loaded on the first Play if not already loaded. As
    /// a struct, a change to sound persists only when made through the array element itself, as
    /// LoadContent does.
    /// </summary>
    public struct IOSSoundEffect
    {
        public SoundEffect sound;
        public string fileName;

        public IOSSoundEffect(String fileName)
        {
            this.sound = null;
            this.fileName = fileName;
        }

        public void Play(Game1 game)
        {
            if (sound == null) sound = game.Content.Load<SoundEffect>(fileName);
            sound.Play();
        }
    }

    public class SoundEngineWP7 : GameComponent
    {
        Game1 game;
        private IOSSoundEffect[] soundEffects;
        /// <summary>
        /// Effect names used as content names and matched by PlaySound.
        /// </summary>
        private String[] soundNames = { "bad", "good" };
        float mainVolume = 1.0f;
        float musicVolume = 0.5f;

        public Song song1; public Song song2;

        public SoundEngineWP7(Game1 game) : base(game)
        {
            this.game = game;
            soundEffects = new IOSSoundEffect[soundNames.Length];
            for (int i = 0; i < soundEffects.Length; i++)
            {
                soundEffects[i] = new IOSSoundEffect(soundNames[i]);
            }
        }

        public void LoadContent(Game game)
        {
            for (int i = 0; i < soundEffects.Length; i++)
            {
                // Assigns through the array index so the loaded sound is stored in the array
                // element.
                soundEffects[i].sound = game.Content.Load<SoundEffect>(soundEffects[i].fileName);
            }
        }
        public void PlaySound(String soundName)
        {
            // Plays the first effect with a matching name, only while mainVolume is above zero;
            // unknown names do nothing.
            foreach (IOSSoundEffect e in soundEffects)
            {
                if (e.fileName == soundName)
                {
                    if (mainVolume > 0.0f)
                    {
                        e.Play(game);
                    }
                    return;
                }
            }
        }

        public void Mute(bool mute)
        {
            if (mute) mainVolume = 0;
            else mainVolume = 1;
        }

        public void MusicToggle(bool music)
        {
            if (music == true) { musicVolume = 0.5f; }
            else { musicVolume = 0f; }

            // Applied to the media player at once.
            MediaPlayer.Volume = musicVolume;
        }

        /// <summary>
        /// 0 and 1 pick a song; other values do nothing.
        /// </summary>
        public void PlaySong(int song)
        {
            if (song == 0) { PlaySong1(); }
            else if (song == 1) { PlaySong2(); }
        }

        void PlaySong2()
        {
            if (song2 == null)
                song2 = game.Content.Load<Song>(@"Songs\song2");

            // If the player is paused, whatever was paused is resumed and the chosen song is not
            // started.
            if (MediaPlayer.State == MediaState.Paused)
            {
                MediaPlayer.Resume();
                return;
            }

            if (MediaPlayer.State == MediaState.Stopped)
            {
                // Without repeat, the song stops at its end, and Update then requests a new random
                // one.
                MediaPlayer.IsRepeating = false;
                MediaPlayer.Volume = musicVolume;
                MediaPlayer.Play(song2);
            }
        }

        void PlaySong1()
        {
            if (song1 == null)
                song1 = game.Content.Load<Song>(@"Songs\song1");

            if (MediaPlayer.State == MediaState.Paused)
            {
                MediaPlayer.Resume();
                return;
            }

            if (MediaPlayer.State == MediaState.Stopped)
            {
                MediaPlayer.IsRepeating = false;
                MediaPlayer.Volume = musicVolume;
                MediaPlayer.Play(song1);
            }
        }
    }

    /// <summary>
    /// Shows a name-entry dialog; the game thread polls textReturned and reads resultString once it
    /// is true.
    /// </summary>
    public class TextInput
    {
        object stateObject;
        public string resultString = "";
        bool looperPrepared;
        public bool textReturned;

        public TextInput(String defaultText, string inputName)
        {
            var alertBuilder = new AlertDialog.Builder(Game.Activity);
            alertBuilder.SetTitle("High Scores");
            alertBuilder.SetMessage("Enter Your Name");
            
            // Use an EditText view to get user input.
            var input = new EditText(Game.Activity);
            input.SetSingleLine(true);
            alertBuilder.SetView(input);

            // Both buttons set textReturned, so the game can go on; Cancel stores a fixed name. The
            // dialog can't be dismissed without a button, which would leave textReturned false.
            alertBuilder.SetCancelable(false);
            alertBuilder.SetPositiveButton("Ok", (dlg, evt) => 
            { 
                // An empty name is stored as is; HighScore cuts long ones to 13 characters.
                resultString = input.Text;
                textReturned = true;
            });

            alertBuilder.SetNegativeButton("Cancel", (dlg, evt) => 
            {
                resultString = "Noob";
                textReturned = true;
            });

            // Show is posted to the UI thread, so the constructor returns before the dialog
            // appears, and the button handlers run on the UI thread.
            Game.Activity.RunOnUiThread(() => { alertBuilder.Show(); });
        }
    }
}
