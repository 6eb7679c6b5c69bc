/*
 * Renders a Paint.NET effect that copies the source image and paints a chosen number of random
 * shapes over it, clipped to the current selection. OnSetRenderInfo copies the dialog's property
 * values into private fields and then draws the whole image at once through Render, so OnRender
 * has nothing left to do. Render seeds one Random from the dialog seed mixed with a per-instance
 * clock value. For each shape it takes colours, opacity, kind, size, position and rotation from
 * that one stream, then builds the outline geometry with GDI+. GetRandomColor and FromHSL turn
 * random draws into colours for the fill and outline modes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;

namespace jalbevio.effects.randomshapefill {
    /// <summary>
    /// Every setting passes through the private fields below between OnSetRenderInfo and Render, so
    /// the two must run in that order on the same instance.
    /// </summary>
    public class RandomShapeFill : PaintDotNet.Effects.PropertyBasedEffect {
		#region Public Members

        /// <summary>
        /// Loads the menu icon from the icon.png resource stored with this type, places the effect
        /// in the Render submenu and marks it Configurable so the dialog built by OnCreateConfigUI
        /// is shown.
        /// </summary>
        public RandomShapeFill() : base(StaticName, new Bitmap(typeof(RandomShapeFill), "icon.png"), SubmenuNames.Render, EffectFlags.Configurable) { }
        public static string StaticName {
            get {
                return "Random Shape Fill";
            }
        }

        /// <summary>
        /// Used as the dialog window title by OnCustomizeConfigUIWindowProperties.
        /// </summary>
        public static string StaticDialogName {
            get {
                return StaticName + " by jalbevio";
            }
        }
		
        /// <summary>
        /// Keys for each dialog property. OnCreatePropertyCollection, OnCreateConfigUI and
        /// OnSetRenderInfo all look properties up by these values, so an added or renamed entry has
        /// to be handled in all three.
        /// </summary>
        public enum PropertyNames {
            Shape,
            Straight,
            Number,
            SizeMax,
            SizeMin,
            FillColorMode,
            OutlineColorMode,
            OutlineWidth,
            AlphaMin,
            AlphaMax,
            Border,
            AA,
            Seed
        }

        /// <summary>
        /// Member order is relied on. All must stay at index 0 because Render picks a random shape
        /// with rnd.Next(1, count), which skips index 0 and can return every later member. Confetti
        /// is then resolved to SquareConfetti or TriangleConfetti. A new member needs its own case
        /// in Render's switch, or the default branch throws.
        /// </summary>
        public enum ShapeNames {
            All,
            Circles,
            SquareConfetti,
            TriangleConfetti,
            Confetti,
            FourPointStars,
            FivePointStars,
            SixPointStars,
            Stars,
            StarsOfDavid,
            Crosses,
            YinAndYang,
            Hearts,
            Pies,
            Triangles,
            Squares,
            Pentagons,
            Hexagons,
            Octagons,
            Polygons,
            PlusSigns
        }

        /// <summary>
        /// Each mode is a case in GetRandomColor. Rgb is first and so is the default of both colour
        /// lists. None switches off the fill or the outline through the Fill and Outline flags.
        /// </summary>
        public enum ColorMode {
            Rgb,
            Hsl,
            Cmyk,
            Hsv,
            Grayscale,
            Primary,
            Secondary,
            PrimaryAndSecondary,
            None
        }
		
        #endregion

        #region Private Members
        private const int timeout = 10000;
        /// <summary>
        /// Captured once when the instance is created. OnSetRenderInfo mixes it into Seed, so the
        /// same dialog seed repeats a pattern within one instance but gives a different pattern in
        /// another instance.
        /// </summary>
        private long instanceSeed = DateTime.Now.Ticks;

        /// <summary>
        /// Copied from the config token in OnSetRenderInfo and read by Render; they hold only
        /// defaults until OnSetRenderInfo has run.
        /// </summary>
        private ShapeNames Shape;
        private int Number;
        private int MaxSize;
        private int MinSize;
        private int Seed;
        private int MaxAlpha;
        private int MinAlpha;
        private int OutlineWidth;
        private bool AA;

        private bool Border;
        /// <summary>
        /// Fill and Outline are set in OnSetRenderInfo and are false when the matching colour mode
        /// is None; Render then skips that fill or draw call for every shape.
        /// </summary>
        private bool Fill;
        private bool Outline;
        private bool Straight;
        private ColorMode FillColorMode;
        private ColorMode OutlineColorMode;

        #endregion

        #region IndirectUI Methods
        /// <summary>
        /// Builds the dialog's properties with their defaults and ranges, plus the rules that link
        /// them. For example, Number runs 1..1000 with default 250, sizes run 1..200, opacity runs
        /// 0..255, and Seed runs 0..255 from 0, which the Randomize button steps.
        /// </summary>
        protected override PropertyCollection OnCreatePropertyCollection() {
            List<Property> props = new List<Property>();

            // Choice lists take boxed enum values in declaration order; with no default index
            // given, the first member, All, is selected.
            props.Add(new StaticListChoiceProperty(PropertyNames.Shape, GetEnumValues(typeof(ShapeNames))));
            props.Add(new BooleanProperty(PropertyNames.Straight, false));
            props.Add(new Int32Property(PropertyNames.Number, 250, 1, 1000));
            props.Add(new Int32Property(PropertyNames.SizeMax, 50, 1, 200));
            props.Add(new Int32Property(PropertyNames.SizeMin, 25, 1, 200));
            props.Add(new BooleanProperty(PropertyNames.Border, false));
            props.Add(new StaticListChoiceProperty(PropertyNames.FillColorMode, GetEnumValues(typeof(ColorMode)), 0));
            props.Add(new StaticListChoiceProperty(PropertyNames.OutlineColorMode, GetEnumValues(typeof(ColorMode)), 0));
            props.Add(new Int32Property(PropertyNames.OutlineWidth, 1, 1, 25));
            props.Add(new Int32Property(PropertyNames.AlphaMax, 255, 0, 255));
            props.Add(new Int32Property(PropertyNames.AlphaMin, 127, 0, 255));
            props.Add(new BooleanProperty(PropertyNames.AA, true));
            props.Add(new Int32Property(PropertyNames.Seed, 0, 0, 255));
			
			List<PropertyCollectionRule> propRules = new List<PropertyCollectionRule>();
			
			// Pairs each minimum with its maximum so the dialog keeps them ordered, which Render's
			// rnd.Next(min, max + 1) calls expect.
			propRules.Add(new SoftMutuallyBoundMinMaxRule<int, Int32Property>(
			    PropertyNames.SizeMin, PropertyNames.SizeMax));
			propRules.Add(new SoftMutuallyBoundMinMaxRule<int, Int32Property>(
			    PropertyNames.AlphaMin, PropertyNames.AlphaMax));
			// Makes Outline Width read-only while the outline colour mode is None, since no
			// outline is drawn in that case.
			propRules.Add(new ReadOnlyBoundToValueRule<object, StaticListChoiceProperty>(
			    PropertyNames.OutlineWidth, PropertyNames.OutlineColorMode, ColorMode.None, false));
			
            return new PropertyCollection(props, propRules);
        }

        /// <summary>
        /// Copies Enum.GetValues into a plain object array in declaration order, the form
        /// StaticListChoiceProperty takes for its choices.
        /// </summary>
        private object[] GetEnumValues(Type enumtype) {
            Array arr = Enum.GetValues(enumtype);
            object[] values = new object[arr.Length];
            arr.CopyTo(values, 0);
            return values;
        }

        /// <summary>
        /// Returns a colour for one mode using draws from r. Each branch takes exactly four draws
        /// from r and pads with unused r.Next() calls where the mode needs fewer. The draws that
        /// follow for opacity, shape, size and position are therefore the same for a given seed,
        /// whichever fill and outline modes are picked. Any value outside the listed modes throws.
        /// </summary>
        private Color GetRandomColor(ColorMode colorMode, Random r) {
            switch (colorMode) {
                case ColorMode.Rgb:
                    byte red = (byte)r.Next(256);
                    byte green = (byte)r.Next(256);
                    byte blue = (byte)r.Next(256);
                    // The fourth draw is thrown away only to keep the four-draw count.
                    r.Next();
                    return Color.FromArgb(red, green, blue);

                case ColorMode.Hsv:
                    int hHsv = r.Next(360);
                    int sHsv = r.Next(101);
                    int vHsv = r.Next(101);
                    r.Next();
                    return (new HsvColor(hHsv, sHsv, vHsv)).ToColor();

                // This mode uses none of its draws: all four are padding, and the colour is the
                // palette's primary colour.
                case ColorMode.Primary:
                    r.Next();
                    r.Next();
                    r.Next();
                    r.Next();
                    return EnvironmentParameters.PrimaryColor.ToColor();

                case ColorMode.Secondary:
                    r.Next();
                    r.Next();
                    r.Next();
                    r.Next();
                    return EnvironmentParameters.SecondaryColor.ToColor();

                case ColorMode.PrimaryAndSecondary:
                    bool flagPS = false;
                    // A draw of 1 selects the primary colour and 0 the secondary; the three calls
                    // after it are padding.
                    switch (r.Next(2)) {
                        case 0:
                            flagPS = false;
                            break;
                        case 1:
                            flagPS = true;
                            break;
                    }
                    r.Next();
                    r.Next();
                    r.Next();
                    return flagPS ? EnvironmentParameters.PrimaryColor.ToColor() : EnvironmentParameters.SecondaryColor.ToColor();
					
                case ColorMode.Grayscale:
                    // One draw sets all three channels alike; the other three are padding.
                    byte level = (byte)r.Next(256);
                    r.Next();
                    r.Next();
                    r.Next();
                    return Color.FromArgb(level, level, level);

                case ColorMode.Cmyk:
                    // k is drawn first and added to each of the three channel draws before
                    // ClampToByte, and the result is subtracted from 255, so a larger k darkens
                    // all three channels together. Example: k = 50 and a cyan draw of 100 give
                    // 150, so red = 105. All four draws are used here, so no padding is needed.
                    byte kCmyk = (byte)r.Next(256);
                    byte cCmyk = ((r.Next(256) + kCmyk).ClampToByte());
                    byte mCmyk = ((r.Next(256) + kCmyk).ClampToByte());
                    byte yCmyk = ((r.Next(256) + kCmyk).ClampToByte());
                    return Color.FromArgb(255 - cCmyk, 255 - mCmyk, 255 - yCmyk);

                case ColorMode.Hsl:
                    // Hue is 0..359, and saturation and lightness are 0..100, scaled to 0..1 for
                    // FromHSL.
                    int hHsl = r.Next(360);
                    int sHsl = r.Next(101);
                    int lHsl = r.Next(101);
                    r.Next();
                    return RandomShapeFill.FromHSL(hHsl, sHsl / 100f, lHsl / 100f);

                case ColorMode.None:
                    r.Next();
                    r.Next();
                    r.Next();
                    r.Next();
                    return Color.Black; //Color won't be used

                default:
                    throw new Exception("Invalid Color Mode specified");
            }
        }

        /// <summary>
        /// Sets the dialog window's title bar text.
        /// </summary>
        protected override void OnCustomizeConfigUIWindowProperties(PropertyCollection props) {
            props[ControlInfoPropertyNames.WindowTitle].Value = StaticDialogName;
        }

        /// <summary>
        /// Starts from the default controls for each property, then changes the Seed control,
        /// labels and choice names.
        /// </summary>
        protected override ControlInfo OnCreateConfigUI(PropertyCollection props) {
            ControlInfo configUI = CreateDefaultConfigUI(props);
			
            // Seed becomes a button that raises its value on each press; with a blank display name
            // only the Randomize button shows. Seed feeds the Random in Render, so each press
            // gives a new pattern.
            configUI.SetPropertyControlType(PropertyNames.Seed, PropertyControlType.IncrementButton);
            configUI.SetPropertyControlValue(PropertyNames.Seed, ControlInfoPropertyNames.ButtonText, "Randomize");
			configUI.SetPropertyControlValue( PropertyNames.Seed, ControlInfoPropertyNames.DisplayName, "");
			
            // For these checkboxes the heading is blanked and the Description text is the caption
            // shown with the box.
            configUI.SetPropertyControlValue( PropertyNames.AA, ControlInfoPropertyNames.DisplayName, "");
            configUI.SetPropertyControlValue( PropertyNames.AA, ControlInfoPropertyNames.Description, "Anti-alias");
            configUI.SetPropertyControlValue( PropertyNames.AlphaMin, ControlInfoPropertyNames.DisplayName, "Minimum Opacity");
            configUI.SetPropertyControlValue( PropertyNames.AlphaMax, ControlInfoPropertyNames.DisplayName, "Maximum Opacity");
            configUI.SetPropertyControlValue( PropertyNames.Border, ControlInfoPropertyNames.DisplayName, "Location");
            configUI.SetPropertyControlValue( PropertyNames.Border, ControlInfoPropertyNames.Description, "Keep Inside");
            configUI.SetPropertyControlValue( PropertyNames.SizeMax, ControlInfoPropertyNames.DisplayName, "Maximum Size");
            configUI.SetPropertyControlValue( PropertyNames.SizeMin, ControlInfoPropertyNames.DisplayName, "Minimum Size");
            configUI.SetPropertyControlValue( PropertyNames.OutlineWidth, ControlInfoPropertyNames.DisplayName, "Outline Width");
            configUI.SetPropertyControlValue( PropertyNames.FillColorMode, ControlInfoPropertyNames.DisplayName, "Fill Color" );
            configUI.SetPropertyControlValue( PropertyNames.OutlineColorMode, ControlInfoPropertyNames.DisplayName, "Outline Color" );
            configUI.SetPropertyControlValue( PropertyNames.Straight, ControlInfoPropertyNames.DisplayName, "");
            configUI.SetPropertyControlValue( PropertyNames.Straight, ControlInfoPropertyNames.Description, "Keep Straight");
            
			// Only the modes whose member names need rewording get display names; the rest show
			// their enum names. Both colour lists get the same labels.
			PropertyControlInfo pci = configUI.FindControlForPropertyName(PropertyNames.FillColorMode);
			pci.SetValueDisplayName(ColorMode.Rgb, "RGB");
			pci.SetValueDisplayName(ColorMode.Hsv, "HSV");
			pci.SetValueDisplayName(ColorMode.Hsl, "HSL (HSB)");
			pci.SetValueDisplayName(ColorMode.Cmyk, "CMYK");
			pci.SetValueDisplayName(ColorMode.PrimaryAndSecondary, "Primary and Secondary");
			pci = configUI.FindControlForPropertyName(PropertyNames.OutlineColorMode);
			pci.SetValueDisplayName(ColorMode.Rgb, "RGB");
			pci.SetValueDisplayName(ColorMode.Hsv, "HSV");
			pci.SetValueDisplayName(ColorMode.Hsl, "HSL (HSB)");
			pci.SetValueDisplayName(ColorMode.Cmyk, "CMYK");
			pci.SetValueDisplayName(ColorMode.PrimaryAndSecondary, "Primary and Secondary");

            return configUI;
        }
        #endregion
		
		#region Rendering Methods
        /// <summary>
        /// Copies every property into fields and calls the base so that SrcArgs and DstArgs are
        /// stored. It then renders the full image at once. Render reads SrcArgs.Bounds, so it must
        /// come after the base call.
        /// </summary>
        protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs) {
            Shape = (ShapeNames)newToken.GetProperty<StaticListChoiceProperty>(PropertyNames.Shape).Value;
            Number = newToken.GetProperty<Int32Property>(PropertyNames.Number).Value;
            // With the default of 50, the rnd.Next(MinSize, MaxSize + 1) below yields 25..50.
            MaxSize = newToken.GetProperty<Int32Property>(PropertyNames.SizeMax).Value;
            MinSize = newToken.GetProperty<Int32Property>(PropertyNames.SizeMin).Value;
            FillColorMode = (ColorMode)newToken.GetProperty<StaticListChoiceProperty>(PropertyNames.FillColorMode).Value;
            OutlineColorMode = (ColorMode)newToken.GetProperty<StaticListChoiceProperty>(PropertyNames.OutlineColorMode).Value;
            OutlineWidth = newToken.GetProperty<Int32Property>(PropertyNames.OutlineWidth).Value;
            MinAlpha = newToken.GetProperty<Int32Property>(PropertyNames.AlphaMin).Value;
            MaxAlpha = newToken.GetProperty<Int32Property>(PropertyNames.AlphaMax).Value;
            Border = newToken.GetProperty<BooleanProperty>(PropertyNames.Border).Value;
            AA = newToken.GetProperty<BooleanProperty>(PropertyNames.AA).Value;
            int seedValue = newToken.GetProperty<Int32Property>(PropertyNames.Seed).Value;
            // The int seed is widened to long, XORed with the clock ticks and cut back to int,
            // keeping the low 32 bits. Example: seed 0 uses the low 32 bits of instanceSeed
            // unchanged, while seed 1 flips the lowest bit and so gives a different Random.
            Seed = (int)(seedValue ^ instanceSeed);
            Straight = newToken.GetProperty<BooleanProperty>(PropertyNames.Straight).Value;

            Fill = !(FillColorMode == ColorMode.None);
            Outline = !(OutlineColorMode == ColorMode.None);

            base.OnSetRenderInfo(newToken, dstArgs, srcArgs);

            // Drawing is done here in one pass over the whole selection rather than in OnRender.
            // Every shape depends on the single ordered random stream and can cross any rectangle
            // the host would pass to OnRender.
            Render(dstArgs.Surface, srcArgs.Surface);
        }

        #region PreviewMode Implementation
        /// <summary>
        /// Left empty because OnSetRenderInfo has already written the whole destination.
        /// </summary>
        protected override void OnRender(Rectangle[] renderRects, int startIndex, int length) {
            // Rendering is done in OnSetRenderInfo()
        }
        #endregion

        #region Main Rendering Code
        /// <summary>
        /// Copies src into dst and draws Number shapes onto a bitmap that aliases dst's pixels,
        /// through a GDI+ Graphics clipped to the selection. A new Random built from Seed on each
        /// call makes the output repeat for the same settings. Any exception ends the work and is
        /// discarded by the empty catch, leaving whatever was drawn before it.
        /// </summary>
        private void Render(Surface dst, Surface src) {
            try {
                // The selection gives both the clip region and the bounding box used to place
                // shapes.
                PdnRegion sel = EnvironmentParameters.GetSelection(SrcArgs.Bounds);
                Rectangle selectionBounds = sel.GetBoundsInt();
                Random rnd = new Random(Seed);
                Bitmap bitmap = dst.CreateAliasedBitmap();
                Graphics g = Graphics.FromImage(bitmap);
                // The clip stops shapes that reach past the selection from painting outside it.
                g.Clip = sel.GetRegionReadOnly();
                if (AA) {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                }
                // The original pixels are copied in before any shape is drawn so the shapes sit on
                // top of the source image.
                dst.CopySurface(src);

                for (int i = 0; i < Number; i++) {
                    // Draws for each shape, in order: fill colour (4), outline colour (4), alpha,
                    // the shape picks for All or Confetti, width, height, x, y, rotation, then any
                    // draws the shape itself needs. Changing this order changes every pattern for
                    // a given seed.
                    Color fillColor = GetRandomColor(FillColorMode, rnd);
                    Color outlineColor = GetRandomColor(OutlineColorMode, rnd);
                    // The alpha is applied only to the fill brush; the outline pen uses the colour
                    // as GetRandomColor returned it.
                    int alpha = rnd.Next(MinAlpha, MaxAlpha + 1);
                    Brush fill = new SolidBrush(Color.FromArgb(alpha, fillColor));
                    Pen outline = new Pen(outlineColor, OutlineWidth);

                    ShapeNames curShape = Shape;
                    if (Shape == ShapeNames.All) {
                        // With 21 members the call returns 1..20, which is every shape except All.
                        curShape = (ShapeNames)rnd.Next(1, Enum.GetNames(typeof(ShapeNames)).Length);
                    }
                    if (curShape == ShapeNames.Confetti) {
                        switch (rnd.Next(2)) {
                            case 0:
                                curShape = ShapeNames.SquareConfetti;
                                break;
                            case 1:
                                curShape = ShapeNames.TriangleConfetti;
                                break;
                        }
                    }

                    //Confetti-type shapes are special-cased
                    int width = rnd.Next(MinSize, MaxSize + 1);
                    // Height is always drawn, even when it is thrown away, so the stream stays
                    // aligned. Only the two confetti kinds keep their own height; every other
                    // shape is made square from width. Example: with MinSize 25 and MaxSize 50,
                    // each draw gives 25..50.
                    int height = rnd.Next(MinSize, MaxSize + 1);
                    height = (curShape == ShapeNames.SquareConfetti || curShape == ShapeNames.TriangleConfetti) ? height : width;

                    Size size = new Size(width, height);
                    // With Border (Keep Inside), the top-left corner is drawn from the selection
                    // size minus the shape size, keeping the box inside; an 800-wide selection and
                    // width 50 give x = Left + 0..749. Otherwise the range grows by the shape size
                    // on both sides so shapes can hang off any edge: Next(900) minus 50 gives Left
                    // − 50 .. Left + 849. Math.Abs keeps the argument non-negative when the shape
                    // is larger than the selection.
                    Point point = Border ? new Point(rnd.Next(Math.Abs(selectionBounds.Width - width)) + selectionBounds.Left, rnd.Next(Math.Abs(selectionBounds.Height - height)) + selectionBounds.Top) : new Point(rnd.Next(Math.Abs(selectionBounds.Width + 2 * width)) + selectionBounds.Left - width, rnd.Next(Math.Abs(selectionBounds.Height + 2 * height)) + selectionBounds.Top - height);

                    //Internal translation matrix is kept unchanged if Straight shapes is selected
                    g.ResetTransform();
                    // Drawn even when Straight is set, so the draws after it do not shift.
                    float rotation = (float)(rnd.NextDouble() * 360f);


                    // The transform is reset before each shape, so rotations never add up. The
                    // translate, rotate, translate-back sequence turns the shape by rotation
                    // degrees about the centre of its own box rather than about the image origin.
                    if (!Straight) {
                        //Internal translation matrix is updated for all other rotated shapes
                        var center = new Point(point.X, point.Y);
                        center.Offset(size.Width / 2, size.Height / 2);
                        g.TranslateTransform(center.X, center.Y);
                        g.RotateTransform(rotation);
                        g.TranslateTransform(-center.X, -center.Y);
                    }

                    switch (curShape) {
                        case ShapeNames.Circles: {
                                if (Fill) {
                                    g.FillEllipse(fill, new Rectangle(point, size));
                                }
                                if (Outline) {
                                    g.DrawEllipse(outline, new Rectangle(point, size));
                                }
                                break;
                            }
                        case ShapeNames.Pies: {
                                float startAngle = 0;
                                // The wedge starts at 0 degrees, the positive x axis, and sweeps a
                                // random 0..360 degrees, so its size varies from nearly nothing to
                                // a full disc.
                                float sweepAngle = (float)rnd.NextDouble() * 360;
                                if (Fill) {
                                    g.FillPie(fill, new Rectangle(point, size), startAngle, sweepAngle);
                                }
                                if (Outline) {
                                    g.DrawPie(outline, new Rectangle(point, size), startAngle, sweepAngle);
                                }
                                break;
                            }
                        case ShapeNames.SquareConfetti: {
                                // breakWidth in 0..width sets how far each vertex slides from a
                                // corner along its edge.
                                float breakWidth = (float)rnd.NextDouble() * size.Width;

                                // One vertex lies on each side of the box, in the order top,
                                // right, bottom, left, giving a tilted quadrilateral. Example:
                                // with point (0,0), size 40x30 and breakWidth 10, the vertices are
                                // (10,0), (40,10), (30,30), (0,20).
                                PointF[] points = { new PointF(point.X + breakWidth, point.Y),
                                                  new PointF(point.X + size.Width, point.Y + breakWidth),
                                                  new PointF(point.X + size.Width - breakWidth, point.Y + size.Height),
                                                  new PointF(point.X, point.Y + size.Height - breakWidth) };
                                if (Fill) {
                                    g.FillPolygon(fill, points);
                                }
                                if (Outline) {
                                    g.DrawPolygon(outline, points);
                                }
                                break;
                            }
                        case ShapeNames.Squares: {
                                PointF[] points = { new PointF(point.X, point.Y),
                                                  new PointF(point.X + size.Width, point.Y),
                                                  new PointF(point.X + size.Width, point.Y + size.Height),
                                                  new PointF(point.X, point.Y + size.Height) };
                                if (Fill) {
                                    g.FillPolygon(fill, points);
                                }
                                if (Outline) {
                                    g.DrawPolygon(outline, points);
                                }
                                break;
                            }
                        case ShapeNames.TriangleConfetti: {
                                float breakWidth = (float)rnd.NextDouble() * size.Width;

                                PointF[] temp = { new PointF(point.X + breakWidth, point.Y),
                                                  new PointF(point.X + size.Width, point.Y + breakWidth),
                                                  new PointF(point.X + size.Width - breakWidth, point.Y + size.Height),
                                                  new PointF(point.X, point.Y + size.Height - breakWidth) };
                                // Builds the same four-point shape as SquareConfetti, then
                                // replaces its first two vertices with their midpoint, leaving a
                                // triangle.
                                PointF[] points = { new PointF((temp[0].X + temp[1].X) / 2, (temp[0].Y + temp[1].Y) / 2),
                                                  temp[2], temp[3] };
                                if (Fill) {
                                    g.FillPolygon(fill, points);
                                }
                                if (Outline) {
                                    g.DrawPolygon(outline, points);
                                }
                                break;
                            }
                        case ShapeNames.Triangles: {
                                // Vertex k sits at angle p = phase + theta·k, at (cx − a·sin p, cy
                                // − b·cos p). So p = 0 is top-centre, and rising p moves toward
                                // the left side. a and b are half the box and are equal here,
                                // because non-confetti sizes are square.
                                double a = size.Width / 2d;
                                double b = size.Height / 2d;
                                var center = new PointF(point.X + size.Width / 2, point.Y + size.Height / 2);
                                int N = 3;
                                double theta = 2 * Math.PI / N;
                                double phase = 0;
                                var points = new List<PointF>();
                                for (int k = 0; k < N; k++) {
                                    double p = phase + theta * k;
                                    points.Add(new PointF(center.X - (float)(a * Math.Sin(p)), center.Y - (float)(b * Math.Cos(p))));
                                }
                                if (Fill) {
                                    g.FillPolygon(fill, points.ToArray());
                                }
                                if (Outline) {
                                    g.DrawPolygon(outline, points.ToArray());
                                }
                                break;
                            }
                        case ShapeNames.Polygons: {
                                double a = size.Width / 2d;
                                double b = size.Height / 2d;
                                var center = new PointF(point.X + size.Width / 2, point.Y + size.Height / 2);
                                // The side count is drawn from 3..6.
                                int N = rnd.Next(4) + 3;
                                double theta = 2 * Math.PI / N;
                                double phase = 0;
                                var points = new List<PointF>();
                                for (int k = 0; k < N; k++) {
                                    double p = phase + theta * k;
                                    points.Add(new PointF(center.X - (float)(a * Math.Sin(p)), center.Y - (float)(b * Math.Cos(p))));
                                }
                                if (Fill) {
                                    g.FillPolygon(fill, points.ToArray());
                                }
                                if (Outline) {
                                    g.DrawPolygon(outline, points.ToArray());
                                }
                                break;
                            }
                        case ShapeNames.FivePointStars: {
                                double a = size.Width / 2d;
                                double b = size.Height / 2d;
                                // The star has 2N vertices spaced π/N apart. After each vertex,
                                // Swap exchanges the outer and inner radii, so vertices alternate
                                // between tip and notch. Example: width 70 puts tips at radius 35
                                // and notches at 20.
                                double a2 = size.Width / 3.5;
                                double b2 = size.Height / 3.5;
                                var center = new PointF(point.X + size.Width / 2, point.Y + size.Height / 2);
                                int N = 5;
                                double theta = Math.PI / N;
                                double phase = 0;
                                var points = new List<PointF>();
                                for (int k = 0; k < N * 2; k++) {
                                    double p = phase + theta * k;
                                    points.Add(new PointF(center.X - (float)(a * Math.Sin(p)), center.Y - (float)(b * Math.Cos(p))));
                                    Swap(ref a, ref a2);
                                    Swap(ref b, ref b2);
                                }
                                if (Fill) {
                                    g.FillPolygon(fill, points.ToArray());
                                }
                                if (Outline) {
                                    g.DrawPolygon(outline, points.ToArray());
                                }
                                break;
                            }
                        case ShapeNames.FourPointStars: {
                                double a = size.Width / 2d;
                                double b = size.Height / 2d;
                                // An inner radius of w/8 gives thin points: width 80 puts tips at
                                // 40 and notches at 10.
                                double a2 = size.Width / 8d;
                                double b2 = size.Height / 8d;
                                var center = new PointF(point.X + size.Width / 2, point.Y + size.Height / 2);
                                int N = 4;
                                double theta = Math.PI / N;
                                double phase = 0;
                                var points = new List<PointF>();
                                for (int k = 0; k < N * 2; k++) {
                                    double p = phase + theta * k;
                                    points.Add(new PointF(center.X - (float)(a * Math.Sin(p)), center.Y - (float)(b * Math.Cos(p))));
                                    Swap(ref a, ref a2);
                                    Swap(ref b, ref b2);
                                }
                                if (Fill) {
                                    g.FillPolygon(fill, points.ToArray());
                                }
                                if (Outline) {
                                    g.DrawPolygon(outline, points.ToArray());
                                }
                                break;
                            }
                        // Two triangles are built, the second turned by π so it points down; both
                        // go into one path so they fill and outline together.
                        case ShapeNames.StarsOfDavid: {
                                double a = size.Width / 2d;
                                double b = size.Height / 2d;
                                var center = new PointF(point.X + size.Width / 2, point.Y + size.Height / 2);
                                int N = 3;
                                double theta = 2 * Math.PI / N;
                                double phase = 0;
                                var points = new List<PointF>();
                                var points2 = new List<PointF>();
                                for (int k = 0; k < N; k++) {
                                    double p = phase + theta * k;
                                    double p2 = p + Math.PI;
                                    points.Add(new PointF(center.X - (float)(a * Math.Sin(p)), center.Y - (float)(b * Math.Cos(p))));
                                    points2.Add(new PointF(center.X - (float)(a * Math.Sin(p2)), center.Y - (float)(b * Math.Cos(p2))));
                                }
                                var p2s = new GraphicsPath();
                                p2s.AddPolygon(points.ToArray());
                                p2s.AddPolygon(points2.ToArray());
                                // Winding mode fills the overlap of the two triangles, which
                                // alternate mode would leave as a hole.
                                p2s.FillMode = FillMode.Winding;

                                if (Fill) {
                                    g.FillPath(fill, p2s);
                                }
                                if (Outline) {
                                    g.DrawPath(outline, p2s);
                                }
                                p2s.Dispose();
                                break;
                            }
                        case ShapeNames.SixPointStars: {
                                double a = size.Width / 2d;
                                double b = size.Height / 2d;
                                // With an inner radius of w/4.5, width 90 puts tips at 45 and
                                // notches at 20.
                                double a2 = size.Width / 4.5;
                                double b2 = size.Height / 4.5;
                                var center = new PointF(point.X + size.Width / 2, point.Y + size.Height / 2);
                                int N = 6;
                                double theta = Math.PI / N;
                                double phase = 0;
                                var points = new List<PointF>();
                                for (int k = 0; k < N * 2; k++) {
                                    double p = phase + theta * k;
                                    points.Add(new PointF(center.X - (float)(a * Math.Sin(p)), center.Y - (float)(b * Math.Cos(p))));
                                    Swap(ref a, ref a2);
                                    Swap(ref b, ref b2);
                                }
                                if (Fill) {
                                    g.FillPolygon(fill, points.ToArray());
                                }
                                if (Outline) {
                                    g.DrawPolygon(outline, points.ToArray());
                                }
                                break;
                            }
                        case ShapeNames.Stars: {
                                double a = size.Width / 2d;
                                double b = size.Height / 2d;
                                // scaleFactor lies in 5..10, so the inner radius lies between w/10
                                // and w/5. The tip count N is drawn from 4..7.
                                double scaleFactor = rnd.NextDouble() * 5 + 5;
                                double a2 = size.Width / scaleFactor;
                                double b2 = size.Height / scaleFactor;
                                var center = new PointF(point.X + size.Width / 2, point.Y + size.Height / 2);
                                int N = rnd.Next(4) + 4;
                                double theta = Math.PI / N;
                                double phase = 0;
                                var points = new List<PointF>();
                                for (int k = 0; k < N * 2; k++) {
                                    double p = phase + theta * k;
                                    points.Add(new PointF(center.X - (float)(a * Math.Sin(p)), center.Y - (float)(b * Math.Cos(p))));
                                    Swap(ref a, ref a2);
                                    Swap(ref b, ref b2);
                                }
                                if (Fill) {
                                    g.FillPolygon(fill, points.ToArray());
                                }
                                if (Outline) {
                                    g.DrawPolygon(outline, points.ToArray());
                                }
                                break;
                            }
                        case ShapeNames.Hearts: {
                                // Each lobe is an arc inside a quarter-size box in the top-left or
                                // top-right of the shape box. The path then runs a line to the
                                // bottom centre and closes back to the start. Angles are in
                                // degrees, clockwise from the x axis.
                                var arc = new GraphicsPath();
                                var rect = new RectangleF(point, new SizeF(size.Width / 2f, size.Height / 2f));
                                var rect2 = new RectangleF(new PointF(point.X + size.Width / 2f, point.Y), new SizeF(size.Width / 2f, size.Height / 2f));
                                PointF[] bottom = { new PointF(point.X + size.Width / 2f, point.Y + size.Height) };
                                arc.AddArc(rect, 135, 225);
                                arc.AddArc(rect2, 180, 225);
                                arc.AddLines(bottom);
                                arc.CloseFigure();
                                if (Fill) {
                                    g.FillPath(fill, arc);
                                }
                                if (Outline) {
                                    g.DrawPath(outline, arc);
                                }
                                arc.Dispose();
                                break;
                            }
                        case ShapeNames.Crosses: {
                                var points = new List<PointF>();
                                // Arms are w/5 thick, between 2w/5 and 3w/5. The horizontal bar
                                // spans the full width, and the vertical bar runs from the top
                                // down to 7w/5, so the lower arm is longer. Example: w = 50 gives
                                // bars between 20 and 30 and a lower arm reaching y + 70. Every
                                // offset uses width only.
                                points.Add(new PointF(point.X + size.Width / 5f * 2f, point.Y));
                                points.Add(new PointF(point.X + size.Width / 5f * 3f, point.Y));
                                points.Add(new PointF(point.X + size.Width / 5f * 3f, point.Y + size.Width / 5f * 2f));
                                points.Add(new PointF(point.X + size.Width, point.Y + size.Width / 5f * 2f));
                                points.Add(new PointF(point.X + size.Width, point.Y + size.Width / 5f * 3f));
                                points.Add(new PointF(point.X + size.Width / 5f * 3f, point.Y + size.Width / 5f * 3f));
                                points.Add(new PointF(point.X + size.Width / 5f * 3f, point.Y + size.Width / 5f * 7f));
                                points.Add(new PointF(point.X + size.Width / 5f * 2f, point.Y + size.Width / 5f * 7f));
                                points.Add(new PointF(point.X + size.Width / 5f * 2f, point.Y + size.Width / 5f * 3f));
                                points.Add(new PointF(point.X, point.Y + size.Width / 5f * 3f));
                                points.Add(new PointF(point.X, point.Y + size.Width / 5f * 2f));
                                points.Add(new PointF(point.X + size.Width / 5f * 2f, point.Y + size.Width / 5f * 2f));
                                if (Fill) {
                                    g.FillPolygon(fill, points.ToArray());
                                }
                                if (Outline) {
                                    g.DrawPolygon(outline, points.ToArray());
                                }
                                break;
                            }
                        case ShapeNames.Hexagons: {
                                double a = size.Width / 2d;
                                double b = size.Height / 2d;
                                var center = new PointF(point.X + size.Width / 2, point.Y + size.Height / 2);
                                int N = 6;
                                double theta = 2 * Math.PI / N;
                                double phase = 0;
                                var points = new List<PointF>();
                                for (int k = 0; k < N; k++) {
                                    double p = phase + theta * k;
                                    points.Add(new PointF(center.X - (float)(a * Math.Sin(p)), center.Y - (float)(b * Math.Cos(p))));
                                }
                                if (Fill) {
                                    g.FillPolygon(fill, points.ToArray());
                                }
                                if (Outline) {
                                    g.DrawPolygon(outline, points.ToArray());
                                }
                                break;
                            }
                        case ShapeNames.Octagons: {
                                double a = size.Width / 2d;
                                double b = size.Height / 2d;
                                var center = new PointF(point.X + size.Width / 2, point.Y + size.Height / 2);
                                int N = 8;
                                double theta = 2 * Math.PI / N;
                                // Starting half a step round (π/8) puts a flat edge on top instead
                                // of a vertex.
                                double phase = Math.PI / N;
                                var points = new List<PointF>();
                                for (int k = 0; k < N; k++) {
                                    double p = phase + theta * k;
                                    points.Add(new PointF(center.X - (float)(a * Math.Sin(p)), center.Y - (float)(b * Math.Cos(p))));
                                }
                                if (Fill) {
                                    g.FillPolygon(fill, points.ToArray());
                                }
                                if (Outline) {
                                    g.DrawPolygon(outline, points.ToArray());
                                }
                                break;
                            }
                        case ShapeNames.Pentagons: {
                                double a = size.Width / 2d;
                                double b = size.Height / 2d;
                                var center = new PointF(point.X + size.Width / 2, point.Y + size.Height / 2);
                                int N = 5;
                                double theta = 2 * Math.PI / N;
                                double phase = 0;
                                var points = new List<PointF>();
                                for (int k = 0; k < N; k++) {
                                    double p = phase + theta * k;
                                    points.Add(new PointF(center.X - (float)(a * Math.Sin(p)), center.Y - (float)(b * Math.Cos(p))));
                                }
                                if (Fill) {
                                    g.FillPolygon(fill, points.ToArray());
                                }
                                if (Outline) {
                                    g.DrawPolygon(outline, points.ToArray());
                                }
                                break;
                            }
                        case ShapeNames.PlusSigns: {
                                var points = new List<PointF>();
                                // Same outline as Crosses, but the vertical bar ends at w, so all
                                // four arms are equal.
                                points.Add(new PointF(point.X + size.Width / 5f * 2f, point.Y));
                                points.Add(new PointF(point.X + size.Width / 5f * 3f, point.Y));
                                points.Add(new PointF(point.X + size.Width / 5f * 3f, point.Y + size.Width / 5f * 2f));
                                points.Add(new PointF(point.X + size.Width, point.Y + size.Width / 5f * 2f));
                                points.Add(new PointF(point.X + size.Width, point.Y + size.Width / 5f * 3f));
                                points.Add(new PointF(point.X + size.Width / 5f * 3f, point.Y + size.Width / 5f * 3f));
                                points.Add(new PointF(point.X + size.Width / 5f * 3f, point.Y + size.Width));
                                points.Add(new PointF(point.X + size.Width / 5f * 2f, point.Y + size.Width));
                                points.Add(new PointF(point.X + size.Width / 5f * 2f, point.Y + size.Width / 5f * 3f));
                                points.Add(new PointF(point.X, point.Y + size.Width / 5f * 3f));
                                points.Add(new PointF(point.X, point.Y + size.Width / 5f * 2f));
                                points.Add(new PointF(point.X + size.Width / 5f * 2f, point.Y + size.Width / 5f * 2f));
                                if (Fill) {
                                    g.FillPolygon(fill, points.ToArray());
                                }
                                if (Outline) {
                                    g.DrawPolygon(outline, points.ToArray());
                                }
                                break;
                            }
                        case ShapeNames.YinAndYang: {
                                //Yin and Yang symbol is strictly fully circular
                                GraphicsPath path = new GraphicsPath();
                                // path traces the outline from arcs of the full circle and of two
                                // half-size circles stacked in its top and bottom halves. It then
                                // adds two dots of diameter w/6, centred horizontally (5w/12 +
                                // w/12 = w/2) at heights w/4 and 3w/4, the centres of those
                                // half-size circles.
                                path.AddArc(point.X, point.Y, size.Width, size.Height, -90, 180);
                                path.AddArc(point.X + size.Width / 4f, point.Y + size.Width / 2f, size.Width / 2f, size.Height / 2, 90, 180);
                                path.AddArc(point.X + size.Width / 4f, point.Y, size.Width / 2f, size.Height / 2f, 90, -180);
                                path.AddArc(point.X, point.Y, size.Width, size.Height, -90, -180);
                                path.AddArc(point.X, point.Y, size.Width, size.Height, 90, 180);
                                path.CloseFigure();
                                path.AddEllipse(point.X + size.Width / 12f * 5f, point.Y + size.Width / 3f * 2f, size.Width / 6f, size.Width / 6f);
                                path.AddEllipse(point.X + size.Width / 12f * 5f, point.Y + size.Width / 6f, size.Width / 6f, size.Width / 6f);

                                // inverted covers the other half with one dot. It is painted white
                                // at the same alpha first, then path in the fill colour over it,
                                // so both halves show; only path gets an outline.
                                GraphicsPath inverted = new GraphicsPath();
                                inverted.AddArc(point.X + size.Width / 4f, point.Y + size.Width / 2f, size.Width / 2f, size.Height / 2, 90, 180);
                                inverted.AddArc(point.X + size.Width / 4f, point.Y, size.Width / 2f, size.Height / 2f, 90, -180);
                                inverted.AddArc(point.X, point.Y, size.Width, size.Height, -90, -180);
                                inverted.AddEllipse(point.X + size.Width / 12f * 5f, point.Y + size.Width / 3f * 2f, size.Width / 6f, size.Width / 6f);

                                if (Fill) {
                                    using (var invertedFill = new SolidBrush(Color.FromArgb(alpha, Color.White))) {
                                        g.FillPath(invertedFill, inverted);
                                    }
                                    g.FillPath(fill, path);
                                }
                                if (Outline) {
                                    g.DrawPath(outline, path);
                                }
                                path.Dispose();
                                inverted.Dispose();
                                break;
                            }
                        default:
                            throw new Exception("Invalid ShapeName");
                    }
                    // The brush and pen are created for each shape and released here before the
                    // next one.
                    fill.Dispose();
                    outline.Dispose();
                }
                g.Dispose();
                bitmap.Dispose();
            }
            catch { }
        }

        /// <summary>
        /// Exchanges two values through a temporary; the star cases use it to alternate outer and
        /// inner radii.
        /// </summary>
        private void Swap<T>(ref T item1, ref T item2) {
            var temp = item1;
            item1 = item2;
            item2 = temp;
        }

        /// <summary>Returns Color from Hue, Saturation and Lightness.</summary>
        /// <param name="Hue">The value for Hue [0-360].</param>
        /// <param name="Saturation">The value for Saturation [0-1].</param>
        /// <param name="Lightness">The value for Lightness [0-1].</param>
        /// <returns>Color object.</returns>
        public static Color FromHSL(float Hue, float Saturation, float Lightness) {
            // Hue is brought to 0..1 so the one-third offsets below are fractions of the colour
            // circle.
            Hue /= 360; //We use h/360 in the calculation

            double R = 0, G = 0, B = 0; //Three output variables that correspond to RGB
            // Zero lightness gives black and zero saturation gives a grey equal to the lightness,
            // without any hue math.
            if (Lightness == 0) {
                R = 0;
                G = 0;
                B = 0;
            }
            else if (Saturation == 0) {
                R = Lightness;
                G = Lightness;
                B = Lightness;
            }
            else {
                double var_2;
                // var_2 is the top of the channel range and var_1 = 2L − var_2 is the bottom; for
                // example, L = 0.5 and S = 1 give 1 and 0.
                if (Lightness <= 0.5) {
                    var_2 = Lightness * (1 + Saturation);
                }
                else {
                    var_2 = (Lightness + Saturation) - (Saturation * Lightness);
                }

                double var_1 = 2 * Lightness - var_2;

                // Red, green and blue sample the hue shifted by +1/3, 0 and −1/3, each wrapped
                // into 0..1. Each channel rises over the first sixth, holds at var_2 until one
                // half, falls until two thirds, then holds at var_1. Example: H = 0, S = 1, L =
                // 0.5 gives red at hue 1/3 → 1, green at hue 0 → 0, and blue at hue 2/3 → 0, which
                // is pure red.
                double[] hueRtoB = { Hue + (1.0 / 3.0), Hue, Hue - (1.0 / 3.0) };
                double[] RGB = new double[3];
                for (int i = 0; i <= 2; i++) {
                    if (hueRtoB[i] < 0)
                        hueRtoB[i] += 1;
                    if (hueRtoB[i] > 1)
                        hueRtoB[i] -= 1;
                    if ((6 * hueRtoB[i]) < 1) {
                        RGB[i] = var_1 + (var_2 - var_1) * hueRtoB[i] * 6;
                    }
                    else if ((2 * hueRtoB[i]) < 1) {
                        RGB[i] = var_2;
                    }
                    else if ((3 * hueRtoB[i]) < 2) {
                        RGB[i] = var_1 + (var_2 - var_1) * ((2.0 / 3.0) - hueRtoB[i]) * 6;
                    }
                    else {
                        RGB[i] = var_1;
                    }
                }
                R = RGB[0];
                G = RGB[1];
                B = RGB[2];
            }

            // Channels are scaled to 0..255 and truncated, so L = 0.5 with S = 0 gives 127 in all
            // three.
            return Color.FromArgb((int)(255 * R), (int)(255 * G), (int)(255 * B));
        }
		#endregion
		#endregion
    }
}
