/*
 * Contract for one data transfer: sizes, position, rate and percent, separate hard and soft abort
 * flags, and started, progress and finished events. Callers abort, fail or change the rate through
 * its methods, and instances compare through IEquatable.
 */
using System;

using Gardalia.Objects;

namespace Gardalia.Interfaces
{
    public interface IDataTransferObject : IEquatable<IDataTransferObject>
	{
		// Properties
		long TotalSize { get; }
		long CurrentBps { get; }
		long CurrentPosition { get; }
		int PercentComplete { get; }
		long Size { get; }
		bool Aborted { get; }
		bool HardAborted { get; }
		bool SoftAborted { get; }
		bool InProcess { get; }
		string Path { get; }
		bool IsPartialTransfer { get; }

		void ResetAbortFlag();

		// Events
		event TransferStartedDelegate TransferStarted;
		event ProgressChangedDelegate ProgressChanged;
		event TransferFinishedDelegate TransferFinished;

		// Methods
		void HardAbort(bool wait, bool fromFilesystem);
		void HardAbort(bool fromFilesystem);
		void SoftAbort(bool priorityTransfer);
		void Fail(TransferFailedReason reason);
		void UpdateStream(long maxbps);
    }
}
