/*
 * Converts lengths between device pixels, IPs at 96 per inch, and twips, with Rect, Point, Size
 * and Thickness overloads that convert each component separately. Pixel density is read once from
 * WPF's system DPI at construction. Twips are first multiplied by ScaleTwipsToPixels and then
 * treated as pixels, so twipsToIP(tw) equals pixelsToIP(ScaleTwipsToPixels × tw). ipToTwips undoes
 * the same two steps in reverse.
 */
using System;
using System.Windows;
using quarefen.wordbe;
using System.Reflection;

using TwipsInt = System.Int32;
using PxDouble = System.Double;
using IpDouble = System.Double;
using quarefen;
using quarefen.MeasureTypes;

using MeasurementsRect = System.Windows.Rect;
using MeasurementsPoint = System.Windows.Point;
using MeasurementsSize = System.Windows.Size;

namespace WordApp
{
	/// <summary>
	/// This class will constitute a proxy between the different measurement systems used for the rendering.
	/// The IPs or integer points are considered as an additional unit which is integer, representing the smallest distance possible, 1/96 inch.
	/// The Twips are native to Word, one Twip is 1/20 of a point or 1/1440 of an inch
	/// </summary>
	public class PixelsTwipsAndIPs
	{
		/// <summary>
		/// IPs per inch, used against _pixelsPerInch as the ratio between the two units.
		/// </summary>
		private float _dpi = 96f;
		/// <summary>
		/// Multiplier from twips to pixels, read by every twips conversion; at zero, ipToTwips
		/// divides by zero and yields infinite or NaN doubles.
		/// </summary>
		float _scaleTwipsToPixels = 1.0f;

		public float ScaleTwipsToPixels {
			get { return _scaleTwipsToPixels; }
			set { _scaleTwipsToPixels = value; }
		}

		readonly int _pixelsPerInch;

		public int PixelsPerInch {
			get { return _pixelsPerInch; }
		}

		public PixelsTwipsAndIPs()
		{
			// Reads the non-public static SystemParameters.Dpi through reflection, once per
			// instance.
			PropertyInfo dpiProperty = typeof(SystemParameters).GetProperty("Dpi", BindingFlags.NonPublic | BindingFlags.Static);
			_pixelsPerInch = (int)dpiProperty.GetValue(null, null);
		}

		#region Conversions

		/// <summary>
		/// Example at 144 pixels per inch: 144 px × 96 / 144 = 96 IP, and ipToPixels(96) returns
		/// 144.
		/// </summary>
		public double pixelsToIP(double px) {
			return (px * _dpi) / _pixelsPerInch;
		}
		public double ipToPixels(double ip) {
			return (ip * _pixelsPerInch) / _dpi;
		}
		public float pixelsToIP(float px) {
			return (px * _dpi) / _pixelsPerInch;
		}
		public float ipToPixels(float ip) {
			return (ip * _pixelsPerInch) / _dpi;
		}

		public Rect twipsToIP(Rect rc) {
			return new Rect(twipsToIP(rc.X), twipsToIP(rc.Y), twipsToIP(rc.Width), twipsToIP(rc.Height));
		}

		public Point twipsToIP(Point pt) {
			return new Point(twipsToIP(pt.X), twipsToIP(pt.Y));
		}

		public Size twipsToIP(Size sz) {
			return new Size(twipsToIP(sz.Width), twipsToIP(sz.Height));
		}

		public Matrix3 twipsToIPinMatrix3()
		{
			var point = twipsToIP(new Point(1, 1));
			// Built from the IP length of one twip on each axis, which become the X and Y factors;
			// the other arguments are zero.
			return new Matrix3((float)point.X, 0, 0, 0, (float)point.Y, 0);
		}

		public double twipsToIP(double tw) {
			return _scaleTwipsToPixels * pixelsToIP(tw);
		}
		
		public double twipsToPx(double tw) {
			return _scaleTwipsToPixels * tw;
		}

		public double pointsToIP(double pt) {
			// Twenty twips per point, then the usual twips path: 12 pt becomes 240 twips before
			// scaling.
			return twipsToIP(pt * 20);
		}
				
		public Thickness twipsToIP(Thickness tw) {
			return new Thickness(twipsToIP(tw.Left), twipsToIP(tw.Top), twipsToIP(tw.Right), twipsToIP(tw.Bottom));
		}
		
		public double ipToTwips(double ip) {
			return ipToPixels(ip) / _scaleTwipsToPixels;
		}

		public Twips ipToLibraryTwips(double ip)
		{
			// The int cast truncates toward zero, so 14.9 twips becomes 14 and -0.5 becomes 0.
			return new Twips((int)ipToTwips(ip));
		}

		public Point ipToTwips(Point pt) {
			return new Point(ipToTwips(pt.X), ipToTwips(pt.Y));
		}
				
		public Rect ipToTwips(Rect rc) {
			return new Rect(ipToTwips(rc.X), ipToTwips(rc.Y), ipToTwips(rc.Width), ipToTwips(rc.Height));
		}

		public TwipsSize ipToLibraryTwips(Size sz)
		{
			return new TwipsSize(ipToLibraryTwips(sz.Width), ipToLibraryTwips(sz.Height));
		}

		public Rect pixelsToIP(Rect rc) {
			return new Rect(pixelsToIP(rc.X), pixelsToIP(rc.Y), pixelsToIP(rc.Width), pixelsToIP(rc.Height));
		}
		public Point ipToPixels(MeasurementsPoint rc) {
			return new Point(ipToPixels(rc.X), ipToPixels(rc.Y));
		}

		public Point pixelsToIP(Point p) {
			return new Point(pixelsToIP(p.X), pixelsToIP(p.Y));
		}
		
		public Rect ipToPixels(Rect rc) {
			return new Rect(ipToPixels(rc.X), ipToPixels(rc.Y), ipToPixels(rc.Width), ipToPixels(rc.Height));
		}

		internal Size ipToPixels(Size size)
		{
			return new Size(ipToPixels(size.Width), ipToPixels(size.Height));
		}

		public double roundIpToNearestPixel(double ip) {
			// Snaps to the device pixel grid: at 144 pixels per inch, 10.5 IP is 15.75 px, which
			// rounds to 16 and returns about 10.667 IP; Math.Round sends exact halves to the even
			// integer.
			return pixelsToIP(Math.Round(ipToPixels(ip)));
		}

		#endregion
	}
}
