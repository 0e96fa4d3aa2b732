/*
 * Runs a text adventure in which the player escapes a jail and proves innocence in court, drawing
 * all output itself in OnRender. Rooms live in p and objects in ob. An object's room number places
 * it, 0 keeps it out of play and 14 means the player carries it. Each Return in textBox1 goes
 * through input_command, which matches the first four letters of the verb and noun, and then
 * do_command, which calls one verb_ method and rebuilds the room text with show_room. Replies pile
 * up in szActionDescription, are trimmed to 1024 characters, and InvalidateVisual asks for a
 * redraw.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using System.Threading;
using System.IO;

namespace Jailbreak
{
    /// <summary>
    /// Interaction logic for MainUserControl.xaml
    /// </summary>
    public partial class MainUserControl : UserControl
    {
        /// <summary>
        /// Rebuilt in full by each show_room call and drawn at the top of the control.
        /// </summary>
        private string szRoomDescription;   // test, text-based interface
        /// <summary>
        /// Running log of echoed commands and replies, appended to by the verb methods and cut from
        /// the front by trim_action_text.
        /// </summary>
        private string szActionDescription; // again, the text-based interface
        /// <summary>
        /// A room whose exit array holds destination rooms for north, south, east and west at
        /// indexes 0 to 3, the order move_dir and show_room's direction names rely on.
        /// </summary>
        struct place
        {
            //Room name
            public string name;
            //0 = no exit, otherwise number = destination room number 
            public int[] exit;

            /// <summary>
            /// Each place gets its own array, so verb_open, verb_press and verb_search can change
            /// one room's exits alone.
            /// </summary>
            public place(string theName, int north, int south, int east, int west)
            {
                exit = new int[4];
                name = theName;
                exit[0] = north;
                exit[1] = south;
                exit[2] = east;
                exit[3] = west;
            }
        }
        /// <summary>
        /// An item or character; room 0 keeps it out of play and 14, one past the last place,
        /// stands for the player's inventory.
        /// </summary>
        struct adventure_object
        {
            public string name;     /* name of object (must be same as in noun_names!)*/
            public int room;        /* present room of object */

            public adventure_object(string theName, int startingRoom)
            {
                name = theName;
                room = startingRoom;
            }
        }
        
        /// <summary>
        /// Indexed by room number; entry 0 is a placeholder so that 0 can mean "no exit".
        /// </summary>
        private place[] p;    /*the places*/
        /// <summary>
        /// The verb methods use fixed indexes into this array, e.g. 2 is the live guard and 14 the
        /// dead one, and the save file stores the rooms in this order.
        /// </summary>
        private adventure_object[] ob;      /* the objects */
        /// <summary>
        /// Indexes p directly, so it must name one of the places 1 to 13.
        /// </summary>
        private int cp;     /* current place */
        /// <summary>
        /// Both flags must be true when the player is in the warden's room, or show_room ends the
        /// game; verb_wear sets them and verb_drop clears the matching one.
        /// </summary>
        private bool wearingBadge;
        private bool disguised;
        /// <summary>
        /// Counts HELP requests, and is saved with the game.
        /// </summary>
        private int hintsDisplayed;

        /// <summary>
        /// The words as typed, kept so replies can quote them rather than the four-letter match.
        /// </summary>
        private string verb_str;    /* strings to hold verb and noun */
        private string noun_str;
       
        // These must be in the same order as the list of verbs in do_command()
        private string[] verb_names = {
           " ", "GET", "TAKE", "DROP", "RELE", "OPEN", "UNLO", "CLOS", "SHUT",
              "LOCK", "FIRE", "SHOO", "WEAR", "SHOW", "THRO", "KILL", "DIG",
              "BUY", "FRIS", "PRES", "PUSH", "SEAR", "PUT", "GIVE", "DISG", "N",
              "S", "E", "W", "INVE", "I", "LOOK", "L", ".", "HELP", "QUIT", "P"
        };

        /// <summary>
        /// Values match positions in noun_names, so (int)noun indexes that array, and last bounds
        /// the search in input_command; BUTT and VOIC have no object of their own.
        /// </summary>
        enum NounType
        {
            none, GUAR, KEYS, MONE, REVO, GUN, KIT, BADG, WARD, DOOR, SHOV,
            JUDG, SALE, CLER, EVID, VOIC, BUTT, DISG, last
        };
        
        // These must be in the same order as the list of nouns in NounType
        private string[] noun_names = {
           " ", "GUAR", "KEYS", "MONE", "REVO", "GUN", "KIT", "BADG", "WARD", "DOOR",
              "SHOV", "JUDG", "SALE", "CLER", "EVID", "VOIC", "BUTT", "DISG"
        };

        /// <summary>
        /// initialize_game must run before show_room, which reads p, ob and cp; the log is then
        /// emptied so the first draw starts blank.
        /// </summary>
        public MainUserControl()
        {
            InitializeComponent();
            initialize_game();
            show_room();
            szActionDescription = string.Empty;
            textBox1.Focus();
        }

        /// <summary>
        /// WPF calls this on render and after InvalidateVisual, so the drawn text is whatever the
        /// two strings hold at that moment.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            this.DrawContents(drawingContext);
        }
        /// <summary>
        /// Drops whole lines from the front until at most 1024 characters remain, so the oldest
        /// output goes first; an overlong remainder with no newline is left as is.
        /// </summary>
        private void trim_action_text()
        {
            while (szActionDescription.Length > 1024)
            {
                int idx = szActionDescription.IndexOf('\n');
                if (idx == -1)
                {
                    return;
                }
                szActionDescription = szActionDescription.Substring(idx + 1);
            }
        }
        /// <summary>
        /// Builds the starting world; the exits that start at 0 and open in play, east of rooms 1,
        /// 3, 6 and 9, are the ones the save file records.
        /// </summary>
        private void initialize_game()
        {
            // initialize the places
            p = new place[]{
            /*  0 */    new place(string.Empty, 0, 0, 0, 0),
            /*  1 */    new place("a jail cell", 0, 0, 0, 0),
            /*  2 */    new place("a long narrow hallway", 5, 3, 0, 1),
            /*  3 */    new place("an office", 2, 0, 0, 0),
            /*  4 */    new place("the arms room", 0, 0, 0, 3),
            /*  5 */    new place("the north end of the hallway", 0, 2, 6, 0),
            /*  6 */    new place("the round room", 0, 0, 0, 5),
            /*  7 */    new place("an \"L\"-shaped room", 0, 8, 0, 6),
            /*  8 */    new place("the warden's office", 7, 9, 0, 0),
            /*  9 */    new place("the exit", 8, 0, 0, 0),
            /* 10 */    new place("front of the prison", 11, 12, 13, 9),
            /* 11 */    new place("a courthouse", 0, 10, 0, 0),
            /* 12 */    new place("a general store", 10, 0, 0, 0),
            /* 13 */    new place("an open field", 0, 0, 0, 10)
            };




            // initialize objects to default places
            ob = new adventure_object[]{
            /*  0 */	    new adventure_object(string.Empty, 0),
            /*	1 */	new adventure_object("Locked door facing east", 1),
            /*	2 */	new adventure_object ("=Security guard=", 1),
            /*	3 */	new adventure_object("Set of keys", 0),
            /*	4 */	new adventure_object("Roll of money", 3),
            /*	5 */	new adventure_object("Loaded revolver", 4),
            /*	6 */	new adventure_object("Empty revolver", 0),
            /*	7 */	new adventure_object("Disguise kit", 6),
            /*	8 */	new adventure_object("Badge", 7),
            /*	9 */	new adventure_object("=Warden=", 8),
            /*	10 */ new adventure_object("Salesman with a shovel", 12),
            /*	11 */	new adventure_object ("Salesman with some money", 0),
            /*	12 */	new adventure_object("* Evidence *", 0),
            /*	13 */ new adventure_object("Judge", 11),
            /*	14 */	new adventure_object("Dead guard", 0),
            /*	15 */	new adventure_object("Open wall facing east", 0),
            /*	16 */ new adventure_object("Shovel", 0)
            };

            // Play starts in the jail cell, which has no open exit until its door is unlocked.
            cp = 1;   // current place
            disguised = false;
            wearingBadge = false;
            hintsDisplayed = 0;
        }

        private void show_room()
        {
            // Lists the room name, each object whose room equals cp and each non-zero exit, then
            // checks for the warden; it writes to the action log only when the game ends.
            string[] direcNames = new string[] { "North", "South", "East", "West" };
            // this structure gives a list of english words corresponding to
            // the direction enumeration
            // convert list of visible items into one long sentence.
            szRoomDescription = "You are in " + p[cp].name + ".";
            // see which items are visible...
            bool listStarted = false;
            // Width of the current item line; when the next name would take it past 77 a newline
            // is added. With currPos 70 and an 8-character name, 78 exceeds 77, so a new line
            // starts and currPos becomes 11 (8 plus the 3 of ".  ").
            int currPos = 0;
            for (int i = 1; i < ob.Length; i++)
            {
                if (ob[i].room == cp)
                {
                    if (!listStarted)
                    {
                        szRoomDescription += "  Visible items:\n\n";
                        listStarted = true;
                    }
                    if (ob[i].name.Length + currPos > 77)
                    {
                        szRoomDescription += "\n";
                        currPos = 0;
                    }
                    szRoomDescription += ob[i].name + ".  ";
                    currPos += ob[i].name.Length + 3;
                }
            }
            listStarted = false;
            for (int direc = 0; direc <= 3; direc++)
            {
                if (p[cp].exit[direc] != 0)
                {
                    if (!listStarted)
                    {
                        szRoomDescription += "\n\nObvious exits:";
                        listStarted = true;
                    }
                    szRoomDescription += " " + direcNames[direc];
                }
            }
            // Because do_command and LoadGame both call show_room, this warden check runs after
            // every command and after every load.
            if (ob[9].room == cp)
            {
                if (!wearingBadge || !disguised)
                {
                    szActionDescription += "The warden recognizes you!\n";
                    adventure_over();
                }
            }
        }
        /// <summary>
        /// The action log is drawn first and the room description is then painted over a white band
        /// at the top, so log lines that climb that high are hidden beneath it.
        /// </summary>
        private void DrawContents(DrawingContext dc)
        {
            Point contents = this.textBox1.TranslatePoint(new Point(0,0), this);
            FormattedText ftext = new FormattedText(this.szActionDescription,
                System.Globalization.CultureInfo.CurrentCulture,
                System.Windows.FlowDirection.LeftToRight,
                new Typeface("Verdana"),
                12,
                Brushes.Black);
            // Places the log so its last line ends 5 pixels above the text box, letting it grow
            // upward.
            dc.DrawText(ftext, new Point(5, contents.Y - ftext.Height - 5));
            ftext = new FormattedText(this.szRoomDescription,
                System.Globalization.CultureInfo.CurrentCulture,
                System.Windows.FlowDirection.LeftToRight,
                new Typeface("Verdana"),
                12,
                Brushes.Black);
            // The band is 12 pixels taller than the description and 2000 wide, covering any log
            // text beneath.
            dc.DrawRectangle(Brushes.White, null, new Rect(0, 0, 2000, ftext.Height + 12));
            dc.DrawText(ftext, new Point(5, 5));
            dc.DrawLine(new Pen(Brushes.Black, 1), new Point(0, ftext.Height + 10), new Point(2000, ftext.Height + 10));
            // The box is hidden after the game ends and while a shot is fired, and the prompt is
            // then left out.
            if (this.textBox1.Visibility == System.Windows.Visibility.Visible)
            {
                ftext = new FormattedText("  ------> What now? ",
                    System.Globalization.CultureInfo.CurrentCulture,
                    System.Windows.FlowDirection.LeftToRight,
                    new Typeface("Verdana"),
                    12,
                    Brushes.Black);
                dc.DrawText(ftext, new Point(5, contents.Y + 4));
            }
        }

        /// <summary>
        /// Only Return submits; the command runs only if both words are known.
        /// </summary>
        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                string szCommand = this.textBox1.Text;
                int verb;
                NounType noun;
                bool valid_input = input_command(szCommand, out verb, out noun);
                if (valid_input)
                {
                    do_command(verb, noun);
                }
                // The box is cleared even for rejected input, and the log is trimmed before the
                // redraw request so the drawn text stays within the limit.
                this.textBox1.Text = string.Empty;
                this.trim_action_text();
                this.InvalidateVisual();
            }
        }

        ///Make sense of the user's request
        private bool input_command(string szCommand, out int verb, out NounType noun)
        {
            // Outputs get defined values before any check can return false; the raw input is
            // echoed with the prompt first.
            verb = 0;
            noun = NounType.none;
            verb_str = string.Empty;   // hold results...
            noun_str = string.Empty;
            szActionDescription += "  ------> What now? " + szCommand + "\n";
            int currPos = 0;
            // The verb is everything before the first space; with no space the whole input is the
            // verb and no noun is taken.
            while ((currPos < szCommand.Length) && (szCommand[currPos] != ' '))
            {
                ++currPos;
            }
            this.verb_str = szCommand.Substring(0, currPos);
            // skip over extra white space (if any)...
            if (currPos < 30)
            {
                // Everything after the spaces, later words included, becomes the noun; a verb of
                // 30 or more characters leaves the noun empty.
                int startNoun = currPos;
                while ((startNoun < szCommand.Length) && (szCommand[startNoun] == ' '))
                {
                    ++startNoun;
                }
                if (startNoun < szCommand.Length) // there is a nonblank noun
                {
                    noun_str = szCommand.Substring(startNoun);
                }
            }
            // four letters and case causes mismatch...
            string limitedText = verb_str;
            // Only the first four letters count, upper-cased, so "take" and "Takeaway" both become
            // TAKE, while shorter words must match exactly, as "n" matches N.
            if (verb_str.Length > 4)
            {
                limitedText = verb_str.Substring(0, 4);
            }
            limitedText = limitedText.ToUpper();
            // Searching from 1 skips the blank entry 0, so an empty command matches nothing and is
            // rejected.
            int i = 1;
            while ((i < verb_names.Length) && (limitedText != verb_names[i]))
            {
                ++i;
            }
            if (i < verb_names.Length)
            {
                verb = i;
            }
            else
            {
                szActionDescription += "I don't know how to \"" + verb_str + "\" something.\n";
                return false;
            }
            // for nouns, just check first four letters, case insensitive...
            if (noun_str != string.Empty)
            {
                // Same four-letter, upper-case rule as the verb; "guards" becomes GUAR.
                limitedText = noun_str;
                if (noun_str.Length > 4)
                {
                    limitedText = noun_str.Substring(0, 4);
                }
                limitedText = limitedText.ToUpper();
                // The enum is stepped like an integer from the first real noun up to the last
                // sentinel.
                NounType j = NounType.none;
                j = j + 1;
                while ((j < NounType.last) && (limitedText != noun_names[(int)j]))
                {
                    j = j + 1;
                }
                if (j < NounType.last)
                {
                    noun = j;
                }
                else
                {
                    szActionDescription += "I don't know what \"" + noun_str + "\" is.\n";
                    return false;
                }
            }

            // Valid command
            return true;
        }


        /// <summary>
        /// Cases follow positions in verb_names; PUT and DISGUISE go to verb_wear, GIVE to
        /// verb_show, "." to verb_take, and P to verb_quit.
        /// </summary>
        private void do_command(int verb, NounType noun)
        {
            switch (verb)
            {
                case 1: // Get
                case 2: // Take
                    verb_take(noun);
                    break;

                case 3: // Drop
                case 4: // Release
                    verb_drop(noun);
                    break;

                case 5:  // Open
                case 6:  // unlock
                    verb_open(noun);
                    break;

                case 7:   // Close
                case 8:   // Shut
                case 9:   // Lock
                    verb_close(noun);
                    break;

                case 10: // Fire
                    verb_fire(noun);
                    break;

                case 11: // Shoot
                    verb_shoot(noun);
                    break;

                case 12: // Wear
                    verb_wear(noun);
                    break;

                case 13: // Show
                    verb_show(noun);
                    break;

                case 14: // Throw
                    verb_throw(noun);
                    break;

                case 15: // Kill
                    verb_kill();
                    break;

                case 16: // Dig
                    verb_dig();
                    break;

                case 17: // Buy
                    verb_buy(noun);
                    break;

                case 18: // Frisk
                    verb_frisk(noun);
                    break;

                case 19: // Press
                case 20: // Push
                    verb_press(noun);
                    break;

                case 21: // Search
                    verb_search(noun);
                    break;

                case 22: // Put
                    verb_wear(noun);
                    break;

                case 23: // Give
                    verb_show(noun);
                    break;

                case 24: // Disguise
                    verb_wear(noun);
                    break;

                case 25: // North
                    move_dir(0);
                    break;

                case 26: // South
                    move_dir(1);
                    break;

                case 27: // East
                    move_dir(2);
                    break;

                case 28: // West
                    move_dir(3);
                    break;

                case 29: // Inventory
                case 30: // I
                    verb_inventory();
                    break;

                case 31: // Look
                case 32: // L
                    verb_look(noun);
                    break;

                case 33: // "."
                    verb_take(noun);
                    break;

                case 34: // Help
                    verb_help();
                    break;

                case 35: // Quit
                    verb_quit();
                    break;

                case 36: // P
                    verb_quit();
                    break;
            }
            // Runs whether or not the verb changed anything, so the room text is refreshed and the
            // warden check repeated.
            show_room();
        }

        /// <summary>
        /// direc indexes the exit array; in the hallway (room 2) exit[0] is 5, so N moves to the
        /// north end. Only the live guard blocks, and only eastward moves out of his room.
        /// </summary>
        private void move_dir(int direc)
        {
            if (p[cp].exit[direc] == 0)
            {
                szActionDescription += "There is no way to go that direction.\n";
            }
            else if ((direc == 2) && (ob[2].room == cp))
            {	//guard in the way..
                szActionDescription += "The guard will not let you pass!\n";
            }
            else
            {
                cp = p[cp].exit[direc];
                szActionDescription += "Ok\n";
            }
        }

        private void verb_what()
        {
            szActionDescription += verb_str + " what?\n";
        }

        /* find a unique object index for a given noun, depending on the room */
        private int MapNounToObject(NounType noun, int room)
        {
            // For nouns with two objects, picks the one in the given room: verb_take passes cp and
            // verb_drop passes 14. Nouns without an object return 0, the placeholder that starts
            // out of play.
            switch (noun)
            {
                case NounType.GUAR:
                    {	// which guard (room means a dead guard)
                        // A dead guard in the room takes priority over the live guard, object 2.
                        if (ob[14].room == room)
                            return 14;
                        return 2;
                    }
                case NounType.KEYS:
                    return 3;
                case NounType.MONE:
                    return 4;
                case NounType.REVO:
                case NounType.GUN:
                    {
                        // loaded or empty?
                        if (ob[6].room == room)
                            return 6;
                        return 5;
                    }
                case NounType.KIT:
                    return 7;
                case NounType.BADG:
                    return 8;
                case NounType.WARD:
                    return 9;
                case NounType.DOOR:
                    return 1;
                case NounType.SHOV:
                    return 16;
                case NounType.JUDG:
                    return 13;
                case NounType.SALE:
                case NounType.CLER:
                    {
                        // with or w/o shovel
                        if (ob[11].room == room) return 11;
                        return 10;
                    }
                case NounType.EVID:
                    return 12;
                case NounType.DISG:
                    return 7;
                default:
                    return 0;
            }
        }

        // Get	get,take,.
        private void verb_take(NounType noun)
        {
            // A missing noun, the button and people or fixtures are turned away before the load is
            // counted, so they never reach MapNounToObject.
            if (noun == NounType.none)
            {
                verb_what();
                return;
            }
            if (noun == NounType.BUTT)
            {
                szActionDescription += "Sorry, wrong type button.\n";
                return;
            }
            switch (noun)
            {
                case NounType.GUAR:
                case NounType.WARD:
                case NounType.DOOR:
                case NounType.JUDG:
                case NounType.SALE:
                case NounType.CLER:
                case NounType.VOIC:
                    {
                        szActionDescription += "It's beyond your power to do that.\n";
                        return;
                    }
            }
            // Counts carried objects 1 to 16; a take is refused once seven are held, so at most
            // seven can be carried.
            int carry = 0;
            for (int i = 1; i <= 16; ++i)
            {
                if (ob[i].room == 14)
                {
                    ++carry;
                }
            }

            if (carry > 6)
            {
                szActionDescription += "You are currently holding too much. Try: TAKE INVENTORY\n";
                return;
            }
            // The object must be in the current room; it then moves to room 14, the inventory.
            int objectNumber = MapNounToObject(noun, cp);
            if (ob[objectNumber].room != cp)
            {
                szActionDescription += "You don't see it here.\n";
                return;
            }
            szActionDescription += "Ok\n";
            ob[objectNumber].room = 14;
        }

        // Drop	drop,release
        private void verb_drop(NounType noun)
        {
            if (noun == NounType.none)
            {
                verb_what();
                return;
            }
            // Looks the noun up among carried objects and puts the item in the current room.
            int objectNumber = MapNounToObject(noun, 14);
            if (ob[objectNumber].room != 14)
            {
                szActionDescription += "You aren't holding it.\n";
                return;
            }
            szActionDescription += "Ok\n";
            ob[objectNumber].room = cp;
            // Dropping the badge or disguise kit also takes it off, so the warden check then
            // fails.
            if (objectNumber == 8)
                wearingBadge = false;
            else if (objectNumber == 7)
                disguised = false;
        }

        // Open door		open,unlock
        private void verb_open(NounType noun)
        {
            // Keys must be carried; the door object appears first in the cell and later at the
            // exit.
            if (noun == NounType.none)
            {
                verb_what();
                return;
            }
            if (noun != NounType.DOOR)
            {
                szActionDescription += "There is no keyhole in a \"" + noun_str + "\"!\n";
                return;
            }
            if (ob[1].room != cp)
            {
                szActionDescription += "You don't see it here.\n";
                return;
            }
            // The keys start out of play and only reach the cell when verb_throw moves the guard.
            if (ob[3].room  != 14)
            {
                szActionDescription += "You have no keys!\n";
                return;
            }
            szActionDescription += "The door is now unlocked, offering passage to the east.\n";
            // In the cell the door opens east into the hallway and the same door object moves to
            // the exit, room 9, to be unlocked again; elsewhere it must be at the exit, so room
            // 9's east exit opens to the front of the prison and the door leaves play.
            if (cp == 1)
            {
                p[1].exit[2] = 2;
                ob[1].room = 9;
            }
            else
            {
                p[9].exit[2] = 10;
                ob[1].room = 0;
            }
        }

        // Close	close,shut,lock
        private void verb_close(NounType noun)
        {
            // Changes no state; where the door is visible it only reports that it is locked.
            if (noun == NounType.none)
            {
                verb_what();
                return;
            }
            if (noun != NounType.DOOR)
            {
                szActionDescription += "There is no keyhole in a \"" + noun_str + "\"!\n";
                return;
            }
            if (ob[1].room != cp)
            {
                szActionDescription += "You don't see it here.\n";
                return;
            }
            szActionDescription += "It's already closed and locked.\n";
        }

        // Fire	fire - only points the player to SHOOT
        private void verb_fire(NounType noun)
        {
            if (noun == NounType.none)
            {
                verb_what();
                return;
            }
            if ((noun != NounType.REVO) && (noun != NounType.GUN))
            {
                szActionDescription += "You can't fire a \"" + noun_str + "\"!\n";
                return;
            }
            szActionDescription += "Try: SHOOT something.\n";
        }
        // Shoot       - requires loaded gun
        private void verb_shoot(NounType noun)
        {
            // Ignores the noun. The empty revolver is tested first: it only appears after a shot,
            // when the loaded one has left play.
            if (ob[6].room == 14)
            {
                szActionDescription += "Your gun is empty!\n";
                return;
            }
            if (ob[5].room != 14)
            {
                szActionDescription += "You don't have a gun to shoot!\n";
                return;
            }
            szActionDescription += "You fire the revolver...\n";
            // The input box is hidden for 1.5 seconds while Thread.Sleep blocks the UI thread,
            // then shown again.
            this.InvalidateVisual();
            this.textBox1.Visibility = System.Windows.Visibility.Hidden;
            Thread.Sleep(1500);
            this.textBox1.Visibility = System.Windows.Visibility.Visible;
            // The shot is spent whether or not the guard is here, so a miss loses the loaded
            // revolver.
            ob[5].room = 0;  // remove loaded gun from game
            ob[6].room = 14;   // revert to unloaded gun
            if (ob[2].room != cp)
            {
                szActionDescription += "It has no effect!\n";
                return;
            }
            szActionDescription += "The guard, unprepared for the attack, dies.\n";
            // Swapping in the dead guard lifts the block on eastward moves in move_dir and lets
            // frisk and press work here.
            ob[2].room = 0;    //remove him from game
            ob[14].room = cp;  //leave him where you killed him
        }

        // Wear	wear,put,disguise - must be holding disguise kit or badge
        private void verb_wear(NounType noun)
        {
            // Sets the disguise or badge flag for an item already carried; it stays set until
            // verb_drop removes the item.
            if (noun == NounType.none)
            {
                verb_what();
                return;
            }
            // KIT and DISG both name object 7, the disguise kit.
            if ((noun == NounType.KIT) || (noun == NounType.DISG))
            {
                if (ob[7].room != 14)
                {
                    szActionDescription += "You aren't holding it.\n";
                    return;
                }
                if (disguised)
                {
                    szActionDescription += "You are already wearing it.\n";
                    return;
                }
                szActionDescription += "Ok\n";
                disguised = true;
            }
            else if (noun == NounType.BADG)
            {
                if (ob[8].room != 14)
                {
                    szActionDescription += "You aren't holding it.\n";
                    return;
                }
                if (wearingBadge)
                {
                    szActionDescription += "You are already wearing it.\n";
                    return;
                }
                szActionDescription += "Ok\n";
                wearingBadge = true;
            }
            else
            {
                szActionDescription += "You can't wear a \"" + noun_str + "\"!\n";
                return;
            }
        }

        // Show	show,give - for evidence in courthouse; nothing special in
        // other rooms
        private void verb_show(NounType noun)
        {
            // Showing carried evidence in the judge's room wins and ends the game; elsewhere
            // nothing changes.
            if (noun == NounType.none)
            {
                verb_what();
                return;
            }
            if (noun != NounType.EVID)
            {
                szActionDescription += "That is one thing that can't be shown.\n";
                return;
            }
            if (ob[12].room != 14)//not in inventory
            {
                szActionDescription += "You aren't holding it.\n";
                return;
            }
            if (ob[13].room != cp)
            {
                szActionDescription += "Nothing special happens.\n";
                return;
            }
            szActionDescription += "The judge sees the evidence, and finds you innocent!!\n";
            adventure_over();
        }

        //Throw	throw,drop - Must say "throw voice"; then makes noise to attract
        //guard, who runs to north leaving key behind
        private void verb_throw(NounType noun)
        {
            // Any other noun is handled as a drop, so THROW GUN acts like DROP GUN.
            if (noun != NounType.VOIC)
            {
                verb_drop(noun);
                return;
            }
            // Works only in the cell while the live guard is there.
            if ((cp != 1) || (ob[2].room != cp))
            {
                szActionDescription += "Nothing special happens.\n";
                return;
            }
            szActionDescription += "The guard, hearing the sound, runs to the north.\nIn doing so, he drops his keys.\n";
            // The guard goes to the north end of the hallway, room 5, and the keys appear in the
            // cell for verb_take and verb_open.
            ob[2].room = 5;  //move guard away
            ob[3].room = cp;  //drop keys
        }

        // Kill	kill - non-specific
        private void verb_kill()
        {
            szActionDescription += "Be more specific as to how.\n";
        }

        //dig		dig - requires shovel, in the open field, to reveal hidden evidence
        private void verb_dig()
        {
            // Evidence starts out of play; digging in the open field with the shovel held puts it
            // there once, to be picked up.
            if (ob[16].room != 14) // not in inventory
            {
                szActionDescription += "You have nothing to dig with!\n";
                return;
            }
            if ((cp != 13) || (ob[12].room != 0)) // not here/already found
            {
                szActionDescription += "You found nothing special.\n";
                return;
            }
            szActionDescription += "You found a piece of evidence!\n";
            ob[12].room = cp;
        }

        // Buy	buy - at general store, to buy shovel for money.
        private void verb_buy(NounType noun)
        {
            // Checks run in order: sold out, no salesman, no money. A buy swaps the salesman
            // object, spends the money and gives the shovel straight to the inventory.
            if (noun == NounType.none)
            {
                verb_what();
                return;
            }
            if (noun != NounType.SHOV)
            {
                szActionDescription += "You can't buy a \"" + noun_str + "\"!\n";
                return;
            }
            // After a sale object 11 stands where object 10 was, which is what marks the store as
            // sold out.
            if (ob[11].room == cp) // no shovel here
            {
                szActionDescription += "Sorry, that was the last one.  They're all out of stock.\n";
                return;
            }
            if (ob[10].room != cp)
            {
                szActionDescription += "There is no one here to sell anything!\n";
                return;
            }
            if (ob[4].room != 14)
            {
                szActionDescription += "You have nothing to buy it with!\n";
                return;
            }
            // remove money, put shovel in inventory
            szActionDescription += "Ok\n";
            ob[10].room = 0;   // go away without shovel
            ob[11].room = cp;  // go away with shovel
            ob[4].room = 0;    // no money
            ob[16].room = 14;  // get shovel
        }

        // Frisk	frisk - dead guard has a button
        private void verb_frisk(NounType noun)
        {
            // Only reports the button and records nothing; verb_press checks only that the dead
            // guard is in the room.
            if (noun == NounType.none)
            {
                verb_what();
                return;
            }
            if (noun != NounType.GUAR)
            {
                szActionDescription += "Nothing on that!\n";
                return;
            }
            if (ob[2].room == cp)
            {
                szActionDescription += "The guard won't let you.\n";
                return;
            }
            if (ob[14].room != cp)
            {
                szActionDescription += "You don't see it here.\n";
                return;
            }
            szActionDescription += "There is a small button on his belt.\n";
        }

        // Press	press,push - requires BUTTON, frisked guard
        private void verb_press(NounType noun)
        {
            // Pressing reveals the wall in the round room and opens its east exit to the L-shaped
            // room; it works once, while the wall is still out of play.
            if (noun == NounType.none)
            {
                verb_what();
                return;
            }
            if (noun != NounType.BUTT)
            {
                szActionDescription += "You can't press a \"" + noun_str + "\"!\n";
                return;
            }
            if (ob[14].room != cp)
            {
                szActionDescription += "No button here!\n";
                return;
            }
            if (ob[15].room != 0)
            {
                szActionDescription += "Nothing special happens.\n";
                return;
            }
            szActionDescription += "You hear a small whir from the east.\n";
            ob[15].room = 6;
            p[6].exit[2] = 7;
        }

        // Search	search - secret passage in office
        private void verb_search(NounType noun)
        {
            // Only the office, before its passage is found, yields anything; otherwise a nudge
            // follows, to dig outside the prison (rooms above 9) or to frisk when the dead guard
            // is here and the noun is GUAR.
            if ((cp != 3) || (p[3].exit[2] == 4))
            {
                szActionDescription += "You found nothing special.\n";
                if (cp > 9)
                {
                    szActionDescription += "Maybe you should try digging.\n";
                }
                else if ((ob[14].room == cp) && (noun == NounType.GUAR))
                {
                    szActionDescription += "Maybe you should frisk him.\n";
                }
                return;
            }
            szActionDescription += "You found an eastbound secret passage.\n";
            // This exit value marks the passage as found and is stored in the save file.
            p[3].exit[2] = 4;
        }

        // Inventory	I,inventory
        private void verb_inventory()
        {
            // Lists carried objects with the same 77-character wrapping as show_room, then the
            // worn items.
            szActionDescription += "You are currently holding the following:\n";

            bool thingsListed = false;
            int charsInLine = 0;
            for (int itemNum = 0; itemNum < ob.Length; ++itemNum)
            {
                if (ob[itemNum].room == 14)
                {
                    thingsListed = true;
                    if (ob[itemNum].name.Length + charsInLine > 77)
                    {
                        szActionDescription += "\n";
                        charsInLine = 0;
                    }
                    szActionDescription += ob[itemNum].name + ".  ";
                    charsInLine += ob[itemNum].name.Length + 3;
                }
            }
            if (!thingsListed)
            {
                szActionDescription += "Nothing at all";
            }
            szActionDescription += "\n";
            // Wearing changes neither name nor place of the item, so the flags are reported
            // separately.
            if (disguised)
            {
                szActionDescription += "(You're disguised in the kit)\n";
            }
            if (wearingBadge)
            {
                szActionDescription += "(You're wearing the badge)\n";
            }
        }

        // Look	look,l
        private void verb_look(NounType noun)
        {
            // Hints at searching while the office passage is hidden and the door is not here;
            // otherwise a stock reply.
            if ((ob[1].room != cp) && (p[3].exit[2] == 0))
            {
                szActionDescription += "Search and ye shall find.\n";
                return;
            }
            szActionDescription += "Sorry, I can only describe what you see.\n";
        }

        // hint	help - up to 2 hints...
        private void verb_help()
        {
            // The counter rises on every call, so after two hints each further HELP gets the
            // refusal.
            ++hintsDisplayed;
            if (hintsDisplayed == 1)
            {
                szActionDescription += "The hint is \"sound.\"\n";
                return;
            }
            if (hintsDisplayed == 2)
            {
                szActionDescription += "The hint is \"ventriloquism.\"\n";
                return;
            }
            szActionDescription += "No more hints, sorry.\n";
        }

        /// <summary>
        /// QUIT and P end the game the same way as winning or losing.
        /// </summary>
        private void verb_quit()
        {
            this.adventure_over();
        }

        internal void verb_save()
        {
            // Writes plain text, one value per line: each object's room in ob order, the east
            // exits of rooms 1, 3, 6 and 9, cp, the two flags as True or False, and the hint
            // count. verb_load reads the same lines in the same order, so both must change
            // together.
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.DefaultExt = ".sav";
            dlg.Filter = "Save files (.sav)|*.sav";

            Nullable<bool> result = dlg.ShowDialog();
            if (result == true)
            {
                string filename = dlg.FileName;
                StreamWriter writer;
                try
                {
                    writer = new StreamWriter(filename);
                }
                catch (Exception ex)
                {
                    szActionDescription += "Error creating file \"" + filename + "\":\n" + ex.Message + "\n";
                    return;
                }
                for (int i = 0; i < ob.Length; ++i)
                {
                    writer.WriteLine(ob[i].room);
                }
                writer.WriteLine(p[1].exit[2]);  // jail cell exit
                writer.WriteLine(p[3].exit[2]);  // office exit
                writer.WriteLine(p[6].exit[2]);  // round room exit
                writer.WriteLine(p[9].exit[2]);  // prison exit
                writer.WriteLine(cp);   // current place
                writer.WriteLine(wearingBadge);
                writer.WriteLine(disguised);
                writer.WriteLine(hintsDisplayed);
                writer.Flush();
                writer.Close();
            }

        }

        /// <summary>
        /// show_room rebuilds the room text for the loaded place and repeats the warden check
        /// before the redraw.
        /// </summary>
        internal void LoadGame()
        {
            this.verb_load();
            this.show_room();
            this.InvalidateVisual();
        }

        private void verb_load()
        {
            // Reads the layout written by verb_save; a cancelled dialog changes nothing.
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.DefaultExt = ".sav";
            dlg.Filter = "Save files (.sav)|*.sav";

            Nullable<bool> result = dlg.ShowDialog();
            if (result == true)
            {
                string filename = dlg.FileName;
                StreamReader reader;
                string inline;
                try
                {
                    reader = new StreamReader(filename);
                }
                catch (Exception ex)
                {
                    szActionDescription += "Could not open \"" + filename + "\":\n" + ex.Message + "\n";
                    return;
                }
                // Fields are overwritten as they are read, so a missing or malformed line leaves
                // old and loaded state mixed, and that case ends the game.
                try
                {
                    for (int i = 0; i < ob.Length; ++i)
                    {
                        inline = reader.ReadLine();
                        ob[i].room = int.Parse(inline);
                    }
                    inline = reader.ReadLine();
                    p[1].exit[2] = int.Parse(inline);  // jail cell exit
                    inline = reader.ReadLine();
                    p[3].exit[2] = int.Parse(inline);  // office exit
                    inline = reader.ReadLine();
                    p[6].exit[2] = int.Parse(inline);  // round room exit
                    inline = reader.ReadLine();
                    p[9].exit[2] = int.Parse(inline);  // prison exit
                    inline = reader.ReadLine();
                    cp = int.Parse(inline);
                    inline = reader.ReadLine();
                    wearingBadge = bool.Parse(inline);
                    inline = reader.ReadLine();
                    disguised = bool.Parse(inline);
                    inline = reader.ReadLine();
                    hintsDisplayed = int.Parse(inline);
                    reader.Close();
                    // Shows the input box again, since the loaded game may follow one that
                    // adventure_over ended.
                    this.textBox1.Visibility = System.Windows.Visibility.Visible;
                }
                catch (Exception ex)
                {
                    szActionDescription += "Error reading \"" + filename + "\":\n" + ex.Message + "\n";
                    adventure_over();
                }

            }
        }
        /// <summary>
        /// Hiding the input box also drops the prompt in DrawContents; a successful load shows it
        /// again.
        /// </summary>
        private void adventure_over()
        {
            this.textBox1.Visibility = System.Windows.Visibility.Hidden;
            szActionDescription += "\n\nThe adventure has ended.\n\n";
        }
    }
}
