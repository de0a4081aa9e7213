/*
 * Counts ticks toward a target: Start sets Size and zeroes Ticks, and Tick raises
 * OperationComplete only when Ticks exactly equals Size. Later ticks do not raise it again, and a
 * size of 0 never raises it.
 */
using System;

namespace Melderex.Client
{
	public class GroupOperation
	{
		#region Events (1)

		public event EventHandler OperationComplete;

		#endregion Events

		#region Properties (2)

		public int Size { get; set; }

		public int Ticks { get; private set; }

		#endregion Properties

		#region Methods (3)

		// Public Methods (3) 

		public void Start() { Start(Size); }

		public void Start(int groupSize)
		{
			Size = groupSize;
			Ticks = 0;
		}

	    public void Tick()
		{
			Ticks++;
			if(Ticks == Size && OperationComplete != null)
			{
				OperationComplete(this, EventArgs.Empty);
			}
		}

		#endregion Methods
	}
}
