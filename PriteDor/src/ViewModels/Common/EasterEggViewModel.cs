/*
 * Holds the state of a snake game on a 20 by 20 grid and exposes it to a bound view. Each cell's
 * color lives in one dictionary whose key packs the column into the upper 16 bits and the row into
 * the lower bits. The FieldA1 to FieldT20 properties read cells through GetFieldColor, while
 * SetFieldColor and Reset raise a change notification under the same generated property name, so a
 * binding refreshes only the cell that changed. Two commands turn the heading a quarter turn and
 * record which way they turned; the snake cells sit in a stack of points, the fruit in one point,
 * and Points is derived from SnakeLength.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace PriteDor.ViewModels.Common
{
    /// <summary>
    /// Derives from BaseViewModel, whose SetProperty and OnPropertyChanged carry every notification
    /// raised here; all state is instance fields, so each instance is its own game.
    /// </summary>
    public class EasterEggViewModel : BaseViewModel
    {
        /// <summary>
        /// Declared in clockwise order, but the turn handlers map each value with explicit switch
        /// cases rather than arithmetic on the underlying numbers, so reordering these members does
        /// not change how turning works.
        /// </summary>
        public enum Direction
        {
            top,
            right,
            bottom,
            left
        }

        /// <summary>
        /// The game starts heading top; only the two turn commands and the public setter change it.
        /// </summary>
        Direction currentDirection = Direction.top;
        /// <summary>
        /// Null until the first turn, then true after a left turn and false after a right turn; it
        /// keeps the last turn's side rather than being cleared.
        /// </summary>
        bool? nextDirection = null;
        /// <summary>
        /// Starts at the grid corner (0, 0); IsFruit compares against this value, so the cell at
        /// column 0, row 0 counts as the fruit until FruitPosition is set.
        /// </summary>
        Point fruitPosition = new Point(0, 0);
        /// <summary>
        /// The property has no setter, but the stack itself is open to callers, who push and pop
        /// points on it; IsSnake scans all of them, so order only matters for which point is on
        /// top.
        /// </summary>
        public Stack<Point> SnakePositions { get; } = new Stack<Point>();
        /// <summary>
        /// Maps a packed cell key to its color; entries are created on first read by GetFieldColor
        /// or all at once by Reset, so a missing key means the cell has never been touched.
        /// </summary>
        Dictionary<uint, Xamarin.Forms.Color> fieldColor = new Dictionary<uint, Color>();
        /// <summary>
        /// A length of 4 is the starting size and is what Points treats as zero score.
        /// </summary>
        uint snakeLength = 4;
        /// <summary>
        /// Wires the two turn commands to their handlers; the grid is not filled here, so cells are
        /// created lazily on first read unless Reset runs first.
        /// </summary>
        public EasterEggViewModel()
        {
            GoLeftCommand = new Command(OnGoLeftCommand);
            GoRightCommand = new Command(OnGoRightCommand);

            Title = ";)";
        }

        /// <summary>
        /// Bound to the left control; the setter is private so only the constructor assigns it.
        /// </summary>
        public ICommand GoLeftCommand { get; private set; }

        /// <summary>
        /// Turns counterclockwise one quarter: top becomes left, left becomes bottom, bottom
        /// becomes right, and right becomes top, so four calls return to the starting heading.
        /// </summary>
        void OnGoLeftCommand()
        {
            // Marks the turn side before the heading changes, so anything listening to
            // CurrentDirection's change already sees the matching NextDirection.
            NextDirection = true;
            switch (CurrentDirection)
            {
                case Direction.top:
                    CurrentDirection = Direction.left;
                    break;
                case Direction.right:
                    CurrentDirection = Direction.top;
                    break;
                case Direction.bottom:
                    CurrentDirection = Direction.right;
                    break;
                case Direction.left:
                    CurrentDirection = Direction.bottom;
                    break;
            }
        }

        /// <summary>
        /// Bound to the right control, mirroring GoLeftCommand.
        /// </summary>
        public ICommand GoRightCommand { get; private set; }

        /// <summary>
        /// Turns clockwise one quarter: top becomes right, right becomes bottom, bottom becomes
        /// left, and left becomes top; one left turn followed by one right turn restores the
        /// heading.
        /// </summary>
        void OnGoRightCommand()
        {
            // False here, against true for a left turn, so a reader can tell which command
            // produced the current heading.
            NextDirection = false;
            switch (CurrentDirection)
            {
                case Direction.top:
                    CurrentDirection = Direction.right;
                    break;
                case Direction.right:
                    CurrentDirection = Direction.bottom;
                    break;
                case Direction.bottom:
                    CurrentDirection = Direction.left;
                    break;
                case Direction.left:
                    CurrentDirection = Direction.top;
                    break;
            }
        }

        /// <summary>
        /// Backed by currentDirection and written through SetProperty, so a bound view hears about
        /// each turn.
        /// </summary>
        public Direction CurrentDirection
        {
            get => currentDirection;
            set => SetProperty(ref currentDirection, value);
        }
        /// <summary>
        /// Nullable so the untouched state before any turn stays distinct from either side.
        /// </summary>
        public bool? NextDirection
        {
            get => nextDirection;
            set => SetProperty(ref nextDirection, value);
        }
        /// <summary>
        /// Written through SetProperty; IsFruit reads this property, so a new fruit cell takes
        /// effect for the next IsFruit call.
        /// </summary>
        public Xamarin.Forms.Point FruitPosition
        {
            get => fruitPosition;
            set => SetProperty(ref fruitPosition, value);
        }
        /// <summary>
        /// Packs the coordinates into one key, for example column 3, row 5 gives 3 shifted left 16
        /// bits, which is 196608, plus 5, which is 196613; a byte never exceeds 255, so the two
        /// halves cannot collide. A missing cell is filled with the LabelInactive color from the
        /// application's resources before it is returned, which needs Application.Current and that
        /// resource to exist at the first read.
        /// </summary>
        public Color GetFieldColor(byte x, byte y)
        {
            // The same packed key is computed three times in this method; any change to the
            // packing must be made in all of them and in SetFieldColor and Reset as well.
            if (!fieldColor.ContainsKey((((uint)x) << 16) + (uint)y))
                fieldColor.Add((((uint)x) << 16) + (uint)y, (Color)Xamarin.Forms.Application.Current.Resources["LabelInactive"]);
            // After the lookup above the key is sure to be present, so this index cannot miss.
            return fieldColor[(((uint)x) << 16) + (uint)y];
        }

        /// <summary>
        /// Stores a color for one cell and notifies the bound FieldXn property only when the color
        /// really changes, so repeated writes of the same color cost no redraw.
        /// </summary>
        public void SetFieldColor(byte x, byte y, Color value)
        {
            // Calling GetFieldColor rather than reading the dictionary directly guarantees the
            // entry exists, so the Remove below always finds a key and the Add cannot hit a
            // duplicate.
            if (!GetFieldColor(x, y).Equals(value))
            {
                // Remove then Add replaces the stored value; Add alone would throw because the key
                // is already there.
                fieldColor.Remove((((uint)x) << 16) + (uint)y);
                fieldColor.Add((((uint)x) << 16) + (uint)y, value);
                // Builds the property name from the coordinates: 0x41 plus the column gives the
                // letter and the row plus one gives the number, so column 2, row 4 becomes
                // FieldC5, which reads GetFieldColor(2, 4). Only columns and rows 0 to 19 have a
                // matching property, so a change outside that range raises a name nothing binds
                // to.
                OnPropertyChanged("Field" + Convert.ToChar(0x41 + x) + (y + 1));
            }
        }

        /// <summary>
        /// Written through SetProperty and followed by a notice for Points, because Points is
        /// computed from this value and has no backing field of its own to notify.
        /// </summary>
        public uint SnakeLength
        {
            get => snakeLength;
            set
            {
                SetProperty(ref snakeLength, value);
                // Without this line a bound score would keep showing the old value after the snake
                // grows.
                OnPropertyChanged("Points");
            }
        }

        /// <summary>
        /// Score counts growth past the starting length: a length of 4 gives 0 and a length of 7
        /// gives 3. In the default unchecked context a length below 4 wraps around, so 3 would
        /// yield 4294967295; SnakeLength is expected to stay at or above 4.
        /// </summary>
        public uint Points => SnakeLength - 4;

        /// <summary>
        /// Each cell property reads one grid cell: the letter picks the column, A being column 0
        /// through T being column 19, and the number is the row plus one, so FieldA1 is column 0,
        /// row 0. SetFieldColor and Reset rebuild these exact names, so renaming one breaks its
        /// binding refresh.
        /// </summary>
        public Color FieldA1 => GetFieldColor(0, 0);
        public Color FieldA2 => GetFieldColor(0, 1);
        public Color FieldA3 => GetFieldColor(0, 2);
        public Color FieldA4 => GetFieldColor(0, 3);
        public Color FieldA5 => GetFieldColor(0, 4);
        public Color FieldA6 => GetFieldColor(0, 5);
        public Color FieldA7 => GetFieldColor(0, 6);
        public Color FieldA8 => GetFieldColor(0, 7);
        public Color FieldA9 => GetFieldColor(0, 8);
        public Color FieldA10 => GetFieldColor(0, 9);
        public Color FieldA11 => GetFieldColor(0, 10);
        public Color FieldA12 => GetFieldColor(0, 11);
        public Color FieldA13 => GetFieldColor(0, 12);
        public Color FieldA14 => GetFieldColor(0, 13);
        public Color FieldA15 => GetFieldColor(0, 14);
        public Color FieldA16 => GetFieldColor(0, 15);
        public Color FieldA17 => GetFieldColor(0, 16);
        public Color FieldA18 => GetFieldColor(0, 17);
        public Color FieldA19 => GetFieldColor(0, 18);
        public Color FieldA20 => GetFieldColor(0, 19);

        /// <summary>
        /// Column 1 follows the same scheme: FieldB1 to FieldB20 cover rows 0 to 19.
        /// </summary>
        public Color FieldB1 => GetFieldColor(1, 0);
        public Color FieldB2 => GetFieldColor(1, 1);
        public Color FieldB3 => GetFieldColor(1, 2);
        public Color FieldB4 => GetFieldColor(1, 3);
        public Color FieldB5 => GetFieldColor(1, 4);
        public Color FieldB6 => GetFieldColor(1, 5);
        public Color FieldB7 => GetFieldColor(1, 6);
        public Color FieldB8 => GetFieldColor(1, 7);
        public Color FieldB9 => GetFieldColor(1, 8);
        public Color FieldB10 => GetFieldColor(1, 9);
        public Color FieldB11 => GetFieldColor(1, 10);
        public Color FieldB12 => GetFieldColor(1, 11);
        public Color FieldB13 => GetFieldColor(1, 12);
        public Color FieldB14 => GetFieldColor(1, 13);
        public Color FieldB15 => GetFieldColor(1, 14);
        public Color FieldB16 => GetFieldColor(1, 15);
        public Color FieldB17 => GetFieldColor(1, 16);
        public Color FieldB18 => GetFieldColor(1, 17);
        public Color FieldB19 => GetFieldColor(1, 18);
        public Color FieldB20 => GetFieldColor(1, 19);

        public Color FieldC1 => GetFieldColor(2, 0);
        public Color FieldC2 => GetFieldColor(2, 1);
        public Color FieldC3 => GetFieldColor(2, 2);
        public Color FieldC4 => GetFieldColor(2, 3);
        public Color FieldC5 => GetFieldColor(2, 4);
        public Color FieldC6 => GetFieldColor(2, 5);
        public Color FieldC7 => GetFieldColor(2, 6);
        public Color FieldC8 => GetFieldColor(2, 7);
        public Color FieldC9 => GetFieldColor(2, 8);
        public Color FieldC10 => GetFieldColor(2, 9);
        public Color FieldC11 => GetFieldColor(2, 10);
        public Color FieldC12 => GetFieldColor(2, 11);
        public Color FieldC13 => GetFieldColor(2, 12);
        public Color FieldC14 => GetFieldColor(2, 13);
        public Color FieldC15 => GetFieldColor(2, 14);
        public Color FieldC16 => GetFieldColor(2, 15);
        public Color FieldC17 => GetFieldColor(2, 16);
        public Color FieldC18 => GetFieldColor(2, 17);
        public Color FieldC19 => GetFieldColor(2, 18);
        public Color FieldC20 => GetFieldColor(2, 19);

        public Color FieldD1 => GetFieldColor(3, 0);
        public Color FieldD2 => GetFieldColor(3, 1);
        public Color FieldD3 => GetFieldColor(3, 2);
        public Color FieldD4 => GetFieldColor(3, 3);
        public Color FieldD5 => GetFieldColor(3, 4);
        public Color FieldD6 => GetFieldColor(3, 5);
        public Color FieldD7 => GetFieldColor(3, 6);
        public Color FieldD8 => GetFieldColor(3, 7);
        public Color FieldD9 => GetFieldColor(3, 8);
        public Color FieldD10 => GetFieldColor(3, 9);
        public Color FieldD11 => GetFieldColor(3, 10);
        public Color FieldD12 => GetFieldColor(3, 11);
        public Color FieldD13 => GetFieldColor(3, 12);
        public Color FieldD14 => GetFieldColor(3, 13);
        public Color FieldD15 => GetFieldColor(3, 14);
        public Color FieldD16 => GetFieldColor(3, 15);
        public Color FieldD17 => GetFieldColor(3, 16);
        public Color FieldD18 => GetFieldColor(3, 17);
        public Color FieldD19 => GetFieldColor(3, 18);
        public Color FieldD20 => GetFieldColor(3, 19);

        public Color FieldE1 => GetFieldColor(4, 0);
        public Color FieldE2 => GetFieldColor(4, 1);
        public Color FieldE3 => GetFieldColor(4, 2);
        public Color FieldE4 => GetFieldColor(4, 3);
        public Color FieldE5 => GetFieldColor(4, 4);
        public Color FieldE6 => GetFieldColor(4, 5);
        public Color FieldE7 => GetFieldColor(4, 6);
        public Color FieldE8 => GetFieldColor(4, 7);
        public Color FieldE9 => GetFieldColor(4, 8);
        public Color FieldE10 => GetFieldColor(4, 9);
        public Color FieldE11 => GetFieldColor(4, 10);
        public Color FieldE12 => GetFieldColor(4, 11);
        public Color FieldE13 => GetFieldColor(4, 12);
        public Color FieldE14 => GetFieldColor(4, 13);
        public Color FieldE15 => GetFieldColor(4, 14);
        public Color FieldE16 => GetFieldColor(4, 15);
        public Color FieldE17 => GetFieldColor(4, 16);
        public Color FieldE18 => GetFieldColor(4, 17);
        public Color FieldE19 => GetFieldColor(4, 18);
        public Color FieldE20 => GetFieldColor(4, 19);

        public Color FieldF1 => GetFieldColor(5, 0);
        public Color FieldF2 => GetFieldColor(5, 1);
        public Color FieldF3 => GetFieldColor(5, 2);
        public Color FieldF4 => GetFieldColor(5, 3);
        public Color FieldF5 => GetFieldColor(5, 4);
        public Color FieldF6 => GetFieldColor(5, 5);
        public Color FieldF7 => GetFieldColor(5, 6);
        public Color FieldF8 => GetFieldColor(5, 7);
        public Color FieldF9 => GetFieldColor(5, 8);
        public Color FieldF10 => GetFieldColor(5, 9);
        public Color FieldF11 => GetFieldColor(5, 10);
        public Color FieldF12 => GetFieldColor(5, 11);
        public Color FieldF13 => GetFieldColor(5, 12);
        public Color FieldF14 => GetFieldColor(5, 13);
        public Color FieldF15 => GetFieldColor(5, 14);
        public Color FieldF16 => GetFieldColor(5, 15);
        public Color FieldF17 => GetFieldColor(5, 16);
        public Color FieldF18 => GetFieldColor(5, 17);
        public Color FieldF19 => GetFieldColor(5, 18);
        public Color FieldF20 => GetFieldColor(5, 19);

        public Color FieldG1 => GetFieldColor(6, 0);
        public Color FieldG2 => GetFieldColor(6, 1);
        public Color FieldG3 => GetFieldColor(6, 2);
        public Color FieldG4 => GetFieldColor(6, 3);
        public Color FieldG5 => GetFieldColor(6, 4);
        public Color FieldG6 => GetFieldColor(6, 5);
        public Color FieldG7 => GetFieldColor(6, 6);
        public Color FieldG8 => GetFieldColor(6, 7);
        public Color FieldG9 => GetFieldColor(6, 8);
        public Color FieldG10 => GetFieldColor(6, 9);
        public Color FieldG11 => GetFieldColor(6, 10);
        public Color FieldG12 => GetFieldColor(6, 11);
        public Color FieldG13 => GetFieldColor(6, 12);
        public Color FieldG14 => GetFieldColor(6, 13);
        public Color FieldG15 => GetFieldColor(6, 14);
        public Color FieldG16 => GetFieldColor(6, 15);
        public Color FieldG17 => GetFieldColor(6, 16);
        public Color FieldG18 => GetFieldColor(6, 17);
        public Color FieldG19 => GetFieldColor(6, 18);
        public Color FieldG20 => GetFieldColor(6, 19);

        public Color FieldH1 => GetFieldColor(7, 0);
        public Color FieldH2 => GetFieldColor(7, 1);
        public Color FieldH3 => GetFieldColor(7, 2);
        public Color FieldH4 => GetFieldColor(7, 3);
        public Color FieldH5 => GetFieldColor(7, 4);
        public Color FieldH6 => GetFieldColor(7, 5);
        public Color FieldH7 => GetFieldColor(7, 6);
        public Color FieldH8 => GetFieldColor(7, 7);
        public Color FieldH9 => GetFieldColor(7, 8);
        public Color FieldH10 => GetFieldColor(7, 9);
        public Color FieldH11 => GetFieldColor(7, 10);
        public Color FieldH12 => GetFieldColor(7, 11);
        public Color FieldH13 => GetFieldColor(7, 12);
        public Color FieldH14 => GetFieldColor(7, 13);
        public Color FieldH15 => GetFieldColor(7, 14);
        public Color FieldH16 => GetFieldColor(7, 15);
        public Color FieldH17 => GetFieldColor(7, 16);
        public Color FieldH18 => GetFieldColor(7, 17);
        public Color FieldH19 => GetFieldColor(7, 18);
        public Color FieldH20 => GetFieldColor(7, 19);

        public Color FieldI1 => GetFieldColor(8, 0);
        public Color FieldI2 => GetFieldColor(8, 1);
        public Color FieldI3 => GetFieldColor(8, 2);
        public Color FieldI4 => GetFieldColor(8, 3);
        public Color FieldI5 => GetFieldColor(8, 4);
        public Color FieldI6 => GetFieldColor(8, 5);
        public Color FieldI7 => GetFieldColor(8, 6);
        public Color FieldI8 => GetFieldColor(8, 7);
        public Color FieldI9 => GetFieldColor(8, 8);
        public Color FieldI10 => GetFieldColor(8, 9);
        public Color FieldI11 => GetFieldColor(8, 10);
        public Color FieldI12 => GetFieldColor(8, 11);
        public Color FieldI13 => GetFieldColor(8, 12);
        public Color FieldI14 => GetFieldColor(8, 13);
        public Color FieldI15 => GetFieldColor(8, 14);
        public Color FieldI16 => GetFieldColor(8, 15);
        public Color FieldI17 => GetFieldColor(8, 16);
        public Color FieldI18 => GetFieldColor(8, 17);
        public Color FieldI19 => GetFieldColor(8, 18);
        public Color FieldI20 => GetFieldColor(8, 19);

        public Color FieldJ1 => GetFieldColor(9, 0);
        public Color FieldJ2 => GetFieldColor(9, 1);
        public Color FieldJ3 => GetFieldColor(9, 2);
        public Color FieldJ4 => GetFieldColor(9, 3);
        public Color FieldJ5 => GetFieldColor(9, 4);
        public Color FieldJ6 => GetFieldColor(9, 5);
        public Color FieldJ7 => GetFieldColor(9, 6);
        public Color FieldJ8 => GetFieldColor(9, 7);
        public Color FieldJ9 => GetFieldColor(9, 8);
        public Color FieldJ10 => GetFieldColor(9, 9);
        public Color FieldJ11 => GetFieldColor(9, 10);
        public Color FieldJ12 => GetFieldColor(9, 11);
        public Color FieldJ13 => GetFieldColor(9, 12);
        public Color FieldJ14 => GetFieldColor(9, 13);
        public Color FieldJ15 => GetFieldColor(9, 14);
        public Color FieldJ16 => GetFieldColor(9, 15);
        public Color FieldJ17 => GetFieldColor(9, 16);
        public Color FieldJ18 => GetFieldColor(9, 17);
        public Color FieldJ19 => GetFieldColor(9, 18);
        public Color FieldJ20 => GetFieldColor(9, 19);

        public Color FieldK1 => GetFieldColor(10, 0);
        public Color FieldK2 => GetFieldColor(10, 1);
        public Color FieldK3 => GetFieldColor(10, 2);
        public Color FieldK4 => GetFieldColor(10, 3);
        public Color FieldK5 => GetFieldColor(10, 4);
        public Color FieldK6 => GetFieldColor(10, 5);
        public Color FieldK7 => GetFieldColor(10, 6);
        public Color FieldK8 => GetFieldColor(10, 7);
        public Color FieldK9 => GetFieldColor(10, 8);
        public Color FieldK10 => GetFieldColor(10, 9);
        public Color FieldK11 => GetFieldColor(10, 10);
        public Color FieldK12 => GetFieldColor(10, 11);
        public Color FieldK13 => GetFieldColor(10, 12);
        public Color FieldK14 => GetFieldColor(10, 13);
        public Color FieldK15 => GetFieldColor(10, 14);
        public Color FieldK16 => GetFieldColor(10, 15);
        public Color FieldK17 => GetFieldColor(10, 16);
        public Color FieldK18 => GetFieldColor(10, 17);
        public Color FieldK19 => GetFieldColor(10, 18);
        public Color FieldK20 => GetFieldColor(10, 19);

        public Color FieldL1 => GetFieldColor(11, 0);
        public Color FieldL2 => GetFieldColor(11, 1);
        public Color FieldL3 => GetFieldColor(11, 2);
        public Color FieldL4 => GetFieldColor(11, 3);
        public Color FieldL5 => GetFieldColor(11, 4);
        public Color FieldL6 => GetFieldColor(11, 5);
        public Color FieldL7 => GetFieldColor(11, 6);
        public Color FieldL8 => GetFieldColor(11, 7);
        public Color FieldL9 => GetFieldColor(11, 8);
        public Color FieldL10 => GetFieldColor(11, 9);
        public Color FieldL11 => GetFieldColor(11, 10);
        public Color FieldL12 => GetFieldColor(11, 11);
        public Color FieldL13 => GetFieldColor(11, 12);
        public Color FieldL14 => GetFieldColor(11, 13);
        public Color FieldL15 => GetFieldColor(11, 14);
        public Color FieldL16 => GetFieldColor(11, 15);
        public Color FieldL17 => GetFieldColor(11, 16);
        public Color FieldL18 => GetFieldColor(11, 17);
        public Color FieldL19 => GetFieldColor(11, 18);
        public Color FieldL20 => GetFieldColor(11, 19);

        public Color FieldM1 => GetFieldColor(12, 0);
        public Color FieldM2 => GetFieldColor(12, 1);
        public Color FieldM3 => GetFieldColor(12, 2);
        public Color FieldM4 => GetFieldColor(12, 3);
        public Color FieldM5 => GetFieldColor(12, 4);
        public Color FieldM6 => GetFieldColor(12, 5);
        public Color FieldM7 => GetFieldColor(12, 6);
        public Color FieldM8 => GetFieldColor(12, 7);
        public Color FieldM9 => GetFieldColor(12, 8);
        public Color FieldM10 => GetFieldColor(12, 9);
        public Color FieldM11 => GetFieldColor(12, 10);
        public Color FieldM12 => GetFieldColor(12, 11);
        public Color FieldM13 => GetFieldColor(12, 12);
        public Color FieldM14 => GetFieldColor(12, 13);
        public Color FieldM15 => GetFieldColor(12, 14);
        public Color FieldM16 => GetFieldColor(12, 15);
        public Color FieldM17 => GetFieldColor(12, 16);
        public Color FieldM18 => GetFieldColor(12, 17);
        public Color FieldM19 => GetFieldColor(12, 18);
        public Color FieldM20 => GetFieldColor(12, 19);

        public Color FieldN1 => GetFieldColor(13, 0);
        public Color FieldN2 => GetFieldColor(13, 1);
        public Color FieldN3 => GetFieldColor(13, 2);
        public Color FieldN4 => GetFieldColor(13, 3);
        public Color FieldN5 => GetFieldColor(13, 4);
        public Color FieldN6 => GetFieldColor(13, 5);
        public Color FieldN7 => GetFieldColor(13, 6);
        public Color FieldN8 => GetFieldColor(13, 7);
        public Color FieldN9 => GetFieldColor(13, 8);
        public Color FieldN10 => GetFieldColor(13, 9);
        public Color FieldN11 => GetFieldColor(13, 10);
        public Color FieldN12 => GetFieldColor(13, 11);
        public Color FieldN13 => GetFieldColor(13, 12);
        public Color FieldN14 => GetFieldColor(13, 13);
        public Color FieldN15 => GetFieldColor(13, 14);
        public Color FieldN16 => GetFieldColor(13, 15);
        public Color FieldN17 => GetFieldColor(13, 16);
        public Color FieldN18 => GetFieldColor(13, 17);
        public Color FieldN19 => GetFieldColor(13, 18);
        public Color FieldN20 => GetFieldColor(13, 19);

        public Color FieldO1 => GetFieldColor(14, 0);
        public Color FieldO2 => GetFieldColor(14, 1);
        public Color FieldO3 => GetFieldColor(14, 2);
        public Color FieldO4 => GetFieldColor(14, 3);
        public Color FieldO5 => GetFieldColor(14, 4);
        public Color FieldO6 => GetFieldColor(14, 5);
        public Color FieldO7 => GetFieldColor(14, 6);
        public Color FieldO8 => GetFieldColor(14, 7);
        public Color FieldO9 => GetFieldColor(14, 8);
        public Color FieldO10 => GetFieldColor(14, 9);
        public Color FieldO11 => GetFieldColor(14, 10);
        public Color FieldO12 => GetFieldColor(14, 11);
        public Color FieldO13 => GetFieldColor(14, 12);
        public Color FieldO14 => GetFieldColor(14, 13);
        public Color FieldO15 => GetFieldColor(14, 14);
        public Color FieldO16 => GetFieldColor(14, 15);
        public Color FieldO17 => GetFieldColor(14, 16);
        public Color FieldO18 => GetFieldColor(14, 17);
        public Color FieldO19 => GetFieldColor(14, 18);
        public Color FieldO20 => GetFieldColor(14, 19);

        public Color FieldP1 => GetFieldColor(15, 0);
        public Color FieldP2 => GetFieldColor(15, 1);
        public Color FieldP3 => GetFieldColor(15, 2);
        public Color FieldP4 => GetFieldColor(15, 3);
        public Color FieldP5 => GetFieldColor(15, 4);
        public Color FieldP6 => GetFieldColor(15, 5);
        public Color FieldP7 => GetFieldColor(15, 6);
        public Color FieldP8 => GetFieldColor(15, 7);
        public Color FieldP9 => GetFieldColor(15, 8);
        public Color FieldP10 => GetFieldColor(15, 9);
        public Color FieldP11 => GetFieldColor(15, 10);
        public Color FieldP12 => GetFieldColor(15, 11);
        public Color FieldP13 => GetFieldColor(15, 12);
        public Color FieldP14 => GetFieldColor(15, 13);
        public Color FieldP15 => GetFieldColor(15, 14);
        public Color FieldP16 => GetFieldColor(15, 15);
        public Color FieldP17 => GetFieldColor(15, 16);
        public Color FieldP18 => GetFieldColor(15, 17);
        public Color FieldP19 => GetFieldColor(15, 18);
        public Color FieldP20 => GetFieldColor(15, 19);

        public Color FieldQ1 => GetFieldColor(16, 0);
        public Color FieldQ2 => GetFieldColor(16, 1);
        public Color FieldQ3 => GetFieldColor(16, 2);
        public Color FieldQ4 => GetFieldColor(16, 3);
        public Color FieldQ5 => GetFieldColor(16, 4);
        public Color FieldQ6 => GetFieldColor(16, 5);
        public Color FieldQ7 => GetFieldColor(16, 6);
        public Color FieldQ8 => GetFieldColor(16, 7);
        public Color FieldQ9 => GetFieldColor(16, 8);
        public Color FieldQ10 => GetFieldColor(16, 9);
        public Color FieldQ11 => GetFieldColor(16, 10);
        public Color FieldQ12 => GetFieldColor(16, 11);
        public Color FieldQ13 => GetFieldColor(16, 12);
        public Color FieldQ14 => GetFieldColor(16, 13);
        public Color FieldQ15 => GetFieldColor(16, 14);
        public Color FieldQ16 => GetFieldColor(16, 15);
        public Color FieldQ17 => GetFieldColor(16, 16);
        public Color FieldQ18 => GetFieldColor(16, 17);
        public Color FieldQ19 => GetFieldColor(16, 18);
        public Color FieldQ20 => GetFieldColor(16, 19);

        public Color FieldR1 => GetFieldColor(17, 0);
        public Color FieldR2 => GetFieldColor(17, 1);
        public Color FieldR3 => GetFieldColor(17, 2);
        public Color FieldR4 => GetFieldColor(17, 3);
        public Color FieldR5 => GetFieldColor(17, 4);
        public Color FieldR6 => GetFieldColor(17, 5);
        public Color FieldR7 => GetFieldColor(17, 6);
        public Color FieldR8 => GetFieldColor(17, 7);
        public Color FieldR9 => GetFieldColor(17, 8);
        public Color FieldR10 => GetFieldColor(17, 9);
        public Color FieldR11 => GetFieldColor(17, 10);
        public Color FieldR12 => GetFieldColor(17, 11);
        public Color FieldR13 => GetFieldColor(17, 12);
        public Color FieldR14 => GetFieldColor(17, 13);
        public Color FieldR15 => GetFieldColor(17, 14);
        public Color FieldR16 => GetFieldColor(17, 15);
        public Color FieldR17 => GetFieldColor(17, 16);
        public Color FieldR18 => GetFieldColor(17, 17);
        public Color FieldR19 => GetFieldColor(17, 18);
        public Color FieldR20 => GetFieldColor(17, 19);

        public Color FieldS1 => GetFieldColor(18, 0);
        public Color FieldS2 => GetFieldColor(18, 1);
        public Color FieldS3 => GetFieldColor(18, 2);
        public Color FieldS4 => GetFieldColor(18, 3);
        public Color FieldS5 => GetFieldColor(18, 4);
        public Color FieldS6 => GetFieldColor(18, 5);
        public Color FieldS7 => GetFieldColor(18, 6);
        public Color FieldS8 => GetFieldColor(18, 7);
        public Color FieldS9 => GetFieldColor(18, 8);
        public Color FieldS10 => GetFieldColor(18, 9);
        public Color FieldS11 => GetFieldColor(18, 10);
        public Color FieldS12 => GetFieldColor(18, 11);
        public Color FieldS13 => GetFieldColor(18, 12);
        public Color FieldS14 => GetFieldColor(18, 13);
        public Color FieldS15 => GetFieldColor(18, 14);
        public Color FieldS16 => GetFieldColor(18, 15);
        public Color FieldS17 => GetFieldColor(18, 16);
        public Color FieldS18 => GetFieldColor(18, 17);
        public Color FieldS19 => GetFieldColor(18, 18);
        public Color FieldS20 => GetFieldColor(18, 19);

        /// <summary>
        /// Column 19 is the last one, the highest column that Reset fills and that has a property.
        /// </summary>
        public Color FieldT1 => GetFieldColor(19, 0);
        public Color FieldT2 => GetFieldColor(19, 1);
        public Color FieldT3 => GetFieldColor(19, 2);
        public Color FieldT4 => GetFieldColor(19, 3);
        public Color FieldT5 => GetFieldColor(19, 4);
        public Color FieldT6 => GetFieldColor(19, 5);
        public Color FieldT7 => GetFieldColor(19, 6);
        public Color FieldT8 => GetFieldColor(19, 7);
        public Color FieldT9 => GetFieldColor(19, 8);
        public Color FieldT10 => GetFieldColor(19, 9);
        public Color FieldT11 => GetFieldColor(19, 10);
        public Color FieldT12 => GetFieldColor(19, 11);
        public Color FieldT13 => GetFieldColor(19, 12);
        public Color FieldT14 => GetFieldColor(19, 13);
        public Color FieldT15 => GetFieldColor(19, 14);
        public Color FieldT16 => GetFieldColor(19, 15);
        public Color FieldT17 => GetFieldColor(19, 16);
        public Color FieldT18 => GetFieldColor(19, 17);
        public Color FieldT19 => GetFieldColor(19, 18);
        public Color FieldT20 => GetFieldColor(19, 19);

        /// <summary>
        /// Returns false in every case and changes no state, so callers cannot yet rely on it to
        /// advance the snake or report anything.
        /// </summary>
        public bool Move()
        {
            return false;
        }

        /// <summary>
        /// Builds a point from the coordinates and checks it against every stacked snake point by
        /// value; for example, right after Reset on an empty stack, IsSnake(10, 10) is true and
        /// IsSnake(10, 11) is false.
        /// </summary>
        public bool IsSnake(uint x, uint y) => SnakePositions.Contains(new Point(x, y));

        /// <summary>
        /// Compares by value against the stored fruit point, so IsFruit(0, 0) is true until
        /// FruitPosition is changed.
        /// </summary>
        public bool IsFruit(uint x, uint y) => FruitPosition.Equals(new Point(x, y));

        /// <summary>
        /// Repaints all 400 cells with the inactive color and notifies each one, then seeds a
        /// single snake cell if the stack is empty. It does not clear the snake stack, SnakeLength,
        /// the heading or the fruit, so those keep their values across a reset.
        /// </summary>
        public void Reset()
        {
            // Clearing first lets the loop below use Add for every cell without hitting keys left
            // by earlier reads or writes.
            fieldColor.Clear();
            // Walks columns 0 to 19 and, inside each, rows 0 to 19, which is the same 20 by 20
            // range the cell properties cover.
            for (int x = 0; x < 20; x++)
            {
                for (int y = 0; y < 20; y++)
                {
                    // Uses the same packing as GetFieldColor, column shifted into the upper 16
                    // bits plus row, so cell lookups after a reset hit these entries directly.
                    fieldColor.Add((uint)((x << 16) + y), (Color)Xamarin.Forms.Application.Current.Resources["LabelInactive"]);
                    // Raises the same generated name SetFieldColor uses, FieldA1 through FieldT20,
                    // so every bound cell redraws in the inactive color; this happens even for
                    // cells whose color was already inactive.
                    OnPropertyChanged("Field" + Convert.ToChar(0x41 + x) + (y + 1));
                }
            }
            // Seeding only when empty means repeated resets do not stack extra points at the start
            // cell.
            if (SnakePositions.Count == 0)
            {
                // Places the first snake cell at column 10, row 10, which sits near the middle of
                // the 20 by 20 grid.
                SnakePositions.Push(new Point(10, 10));
            }
        }
    }
}
