/*
 * Two overloads wrap a single element or a UIElementCollection into a list and pass it to the
 * generic list overload, which does all the work. That overload builds one PrintDocument whose
 * PrintPage handler takes the element at a shared index, checks it, and composes a TransformGroup.
 * The group centres the element, can rotate it for landscape, can shrink it to fit, and shifts it
 * for alignment and margins. The handler then prints the live element with that transform and
 * advances the index until the list is used up. EndPrint restores the saved transforms before
 * calling onPrintEnd.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Printing;

namespace Melderex.Client.Extensions
{
	/// <summary>
	/// Prints one page per element by moving, rotating and scaling its live on-screen visual, then
	/// putting back each printed element's own RenderTransform when printing ends.
	/// </summary>
	public static class PrintExtension
	{
		/// <summary>
		/// The list is typed as FrameworkElement, so the `as FrameworkElement` cast in EndPrint
		/// succeeds for this element.
		/// </summary>
		public static void Print(this FrameworkElement element,
		string document,
		HorizontalAlignment horizontalAlignment,
		VerticalAlignment verticalAlignment,
		Thickness pageMargin,
		bool printLandscape,
		bool shrinkToFit,
		Action onPrintBegin,
		Action onPrintEnd)
		{
			List<FrameworkElement> elements = new List<FrameworkElement>();
			elements.Add(element);
			Print(elements, document, horizontalAlignment, verticalAlignment, pageMargin, printLandscape, shrinkToFit, onPrintBegin, onPrintEnd);
		}
		public static void Print(this UIElementCollection elements,
		string document,
		HorizontalAlignment horizontalAlignment,
		VerticalAlignment verticalAlignment,
		Thickness pageMargin,
		bool printLandscape,
		bool shrinkToFit,
		Action onPrintBegin,
		Action onPrintEnd)
		{
			// Items are only cast to UIElement here; one that is not a FrameworkElement throws
			// when its own page is reached.
			Print(elements.Cast<UIElement>().ToList(), document, horizontalAlignment, verticalAlignment, pageMargin, printLandscape, shrinkToFit, onPrintBegin, onPrintEnd);
		}
		public static void Print<T>(this List<T> elements,
			string document,
			HorizontalAlignment horizontalAlignment,
			VerticalAlignment verticalAlignment,
			Thickness pageMargin,
			bool printLandscape,
			bool shrinkToFit,
			Action onPrintBegin,
			Action onPrintEnd)
		{
			PrintDocument printDoc = new PrintDocument();
			if(onPrintBegin != null)
			{
				printDoc.BeginPrint += delegate(object s, BeginPrintEventArgs e)
				{
					onPrintBegin();
				};
			}
			// The PrintPage closure captures this index and advances it once per page. With an
			// empty list, the first page's elements[0] throws ArgumentOutOfRangeException.
			int currentItemIndex = 0;
			// Each printed element's own transform, put back when printing ends.
			Dictionary<FrameworkElement, Transform> originalTransforms = new Dictionary<FrameworkElement, Transform>();
			printDoc.PrintPage += delegate(object o, PrintPageEventArgs e)
			{
				if(!typeof(FrameworkElement).IsAssignableFrom(elements[currentItemIndex].GetType()))
				{
					throw new Exception("Element must be an object inheriting from FrameworkElement");
				}
				FrameworkElement element = elements[currentItemIndex] as FrameworkElement;
				// ActualWidth and ActualHeight are used in every offset below, so the element must
				// already be laid out.
				if(element == null || element.Parent == null || double.IsNaN(element.ActualWidth) || double.IsNaN(element.ActualHeight))
				{
					throw new Exception("Element must be rendered, and must have a parent in order to print.");
				}

				TransformGroup groupTransform = new TransformGroup();
	
				// Moves the element from the page origin to the page centre. For example, a
				// printable area of 800x1000 and an element of 400x600 give X=200 and Y=200. All
				// later steps work relative to this centred position.
				groupTransform.Children.Add(
					new System.Windows.Media.TranslateTransform()
					{
						X = (e.PrintableArea.Width - element.ActualWidth) / 2,
						Y = (e.PrintableArea.Height - element.ActualHeight) / 2
					}
				);

				double scale = 1.0;

				// Rotating about the page centre swaps the axes, so below the element's width is
				// checked against the printable height and its height against the printable width.
				if(printLandscape)
				{
					// if setting landscape mode, you need to rotate the page 90deg and center it on both X/Y axes
					// once you've done this, treat the printing area as if the *height* is the width, and *width* the height.
					groupTransform.Children.Add(
						new System.Windows.Media.RotateTransform()
						{
							Angle = 90,
							CenterX = e.PrintableArea.Width / 2,
							CenterY = e.PrintableArea.Height / 2
						}
					);
					// do we need to scale?
					if(shrinkToFit)
					{
						// scale to width
						if((element.ActualWidth + pageMargin.Left + pageMargin.Right) > e.PrintableArea.Height)
						{
							// For example, a width of 900 plus margins of 50+50 gives 1000; on a
							// printable height of 800 the scale is 0.8, rounded to two decimals.
							scale = Math.Round(e.PrintableArea.Height / (element.ActualWidth + pageMargin.Left + pageMargin.Right), 2);
						}
						// scale to height
						if((element.ActualHeight + pageMargin.Top + pageMargin.Bottom) > e.PrintableArea.Width)
						{
							double tempScale = Math.Round(e.PrintableArea.Width / (element.ActualHeight + pageMargin.Top + pageMargin.Bottom), 2);
							// Keeps the smaller factor so that both dimensions fit.
							scale = tempScale < scale ? tempScale : scale;
						}
					}
				}
				else
				{
					// do we need to scale?
					if(shrinkToFit)
					{
						// scale to width
						if((element.ActualWidth + pageMargin.Left + pageMargin.Right) > e.PrintableArea.Width)
						{
							// For example, an element 1000 wide with no margins on a printable
							// width of 700 gives a scale of 0.7.
							scale = Math.Round(e.PrintableArea.Width / (element.ActualWidth + pageMargin.Left + pageMargin.Right), 2);
						}
						// scale to height
						if((element.ActualHeight + pageMargin.Top + pageMargin.Bottom) > e.PrintableArea.Height)
						{
							double tempScale = Math.Round(e.PrintableArea.Height / (element.ActualHeight + pageMargin.Top + pageMargin.Bottom), 2);
							scale = tempScale < scale ? tempScale : scale;
						}
					}
				}

				// Scaling about the page centre keeps the already centred element centred.
				if(scale != 1.0)
				{
					groupTransform.Children.Add(
						new System.Windows.Media.ScaleTransform()
						{
							ScaleX = scale,
							ScaleY = scale,
							CenterX = e.PrintableArea.Width / 2,
							CenterY = e.PrintableArea.Height / 2
						}
					);
				}

				// Top and Bottom move the element away from centre; any other alignment leaves it
				// centred. For example, in portrait with a printable height of 1000, an element
				// height of 600, scale 1 and a top margin of 20, Y = 20 - 200 = -180, which moves
				// the top edge from 200 to 20.
				switch(verticalAlignment)
				{
					case VerticalAlignment.Top:
						// After rotation the element's vertical extent on the page is its scaled
						// width, so ActualWidth is used here.
						if(printLandscape)
						{
							groupTransform.Children.Add(
								new System.Windows.Media.TranslateTransform()
								{
									X = 0,
									Y = pageMargin.Top - ((e.PrintableArea.Height - (element.ActualWidth * scale)) / 2)
								}
							);
						}
						else
						{
							groupTransform.Children.Add(
								new System.Windows.Media.TranslateTransform()
								{
									X = 0,
									Y = pageMargin.Top - ((e.PrintableArea.Height - (element.ActualHeight * scale)) / 2)
								}
							);
						}
						break;
					case VerticalAlignment.Bottom:
						if(printLandscape)
						{
							groupTransform.Children.Add(
								new System.Windows.Media.TranslateTransform()
								{
									X = 0,
									Y = ((e.PrintableArea.Height - (element.ActualWidth * scale)) / 2) - pageMargin.Bottom
								}
							);
						}
						else
						{
							groupTransform.Children.Add(
								new System.Windows.Media.TranslateTransform()
								{
									X = 0,
									Y = ((e.PrintableArea.Height - (element.ActualHeight * scale)) / 2) - pageMargin.Bottom
								}
							);
						}
						break;
				}

				// Left and Right mirror the vertical case. In landscape the element's horizontal
				// extent on the page is its scaled height.
				switch(horizontalAlignment)
				{
					case HorizontalAlignment.Left:
						if(printLandscape)
						{
							groupTransform.Children.Add(
								new System.Windows.Media.TranslateTransform()
								{
									X = pageMargin.Left - ((e.PrintableArea.Width - (element.ActualHeight * scale)) / 2),
									Y = 0
								}
							);
						}
						else
						{
							groupTransform.Children.Add(
								new System.Windows.Media.TranslateTransform()
								{
									X = pageMargin.Left - ((e.PrintableArea.Width - (element.ActualWidth * scale)) / 2),
									Y = 0
								}
							);
						}
						break;
					case HorizontalAlignment.Right:
						if(printLandscape)
						{
							groupTransform.Children.Add(
								new System.Windows.Media.TranslateTransform()
								{
									X = ((e.PrintableArea.Width - (element.ActualHeight * scale)) / 2) - pageMargin.Right,
									Y = 0
								}
							);
						}
						else
						{
							groupTransform.Children.Add(
								new System.Windows.Media.TranslateTransform()
								{
									X = ((e.PrintableArea.Width - (element.ActualWidth * scale)) / 2) - pageMargin.Right,
									Y = 0
								}
							);
						}
						break;
				}
				
				// The page visual is the on-screen element, so these transforms show on screen
				// until EndPrint puts back the element's own.
				if(!originalTransforms.ContainsKey(element))
				{
					// Only the first transform seen is saved, so an element listed twice is still
					// restored to its own transform and not to a print transform.
					originalTransforms.Add(element, element.RenderTransform);
				}
				e.PageVisual = element;
				e.PageVisual.RenderTransform = groupTransform;
				currentItemIndex++;
				// Printing stops after the page for the last list item.
				e.HasMorePages = currentItemIndex < elements.Count;
			};
			printDoc.EndPrint += delegate(Object o, EndPrintEventArgs e)
			{
				// Only elements recorded during printing get their transform back.
				foreach(T item in elements)
				{
					FrameworkElement element = item as FrameworkElement;
					// the element's own transform replaces the print transforms, restoring its on-screen rendering
					if(originalTransforms.ContainsKey(element))
					{
						element.RenderTransform = originalTransforms[element];
					}
				}
				if(onPrintEnd != null)
				{
					onPrintEnd();
				}
			};
			// A null document name falls back to a default title.
			printDoc.Print(document ?? "Untitled Document");
		}
	}
}
