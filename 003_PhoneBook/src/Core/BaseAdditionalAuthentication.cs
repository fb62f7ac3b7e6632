/*
 * Runs a PIN-code lock whose state is kept through abstract key/value getters and setters that
 * subclasses back with their own storage: enabled flag, biometrics flag, PIN hash and length,
 * failed-attempt count and auto-lock minutes. Enabling compares hashes of the two entered codes
 * and stores only the hash and length. Authenticating compares a hash against the stored one,
 * clears the failure count and starts the idle timer. The nested IdleTimer counts down from the
 * last reset and raises TimeOver, which is forwarded as AuthRequired; OnUserInteraction restarts
 * the countdown. IsAuthRequired is true while enabled if this instance has not yet seen a success
 * or the timer has run out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PhoneBook.Core.Utility;
using Utility;

namespace PhoneBook.Core
{
	public abstract class BaseAdditionalAuthentication
	{
		/// <summary>
		/// Storage keys; renaming any of these strings loses values already saved under the old
		/// key.
		/// </summary>
		protected const string IsEnableKey = "additional_authentication_is_enable";
		protected const string IsBiometricsEnableKey = "biomeitric_autentication_is_enable";
		protected const string PinCodeLengthKey = "pin_code_length";
		protected const string PinCodeHashKey = "pin_code_hash";
		protected const string AttemptsNumberKey = "attempts_number";
		protected const string AutoLockIntervalKey = "auto_lock_interval";

		public enum AuthType
		{
			None,
			PinCode,
			PinCodeWithBiometrics
		}

		public event EventHandler AuthEnabled;
		public event EventHandler AuthDisabled;
		public event EventHandler AuthFailed;
		public event EventHandler AuthSucceeded;
		public event EventHandler AuthRequired;

		private readonly IdleTimer idleTimer;
		/// <summary>
		/// Held only in memory, so a fresh instance asks for the code again while the lock is
		/// enabled.
		/// </summary>
		private bool authenticatedAtLeastOnce;

		public abstract bool IsBiometricsAvailable { get; }

		protected BaseAdditionalAuthentication()
		{
			// Reads storage through the abstract GetInt, so subclasses must answer it before their
			// own constructor bodies run. A stored -1 (off) becomes 0, which keeps the timer from
			// starting.
			var interval = AutoLockInterval;
			idleTimer = new IdleTimer((uint)(interval > 0 ? interval : 0));
			idleTimer.TimeOver += HandleIdleTimeOver;
		}

		protected abstract string GetString(string key);
		protected abstract bool GetBool(string key);
		protected abstract int GetInt(string key);

		protected abstract void SetString(string key, string value);
		protected abstract void SetBool(string key, bool value);
		protected abstract void SetInt(string key, int value);

		public virtual bool NeedToLimitAttempsNumber => true;

		public virtual int AttemptsLimit => 10;

		public bool IsAuthRequired => IsEnabled && (!authenticatedAtLeastOnce || IsTimeOver);

		public virtual bool IsEnabled
		{
			get => GetBool(IsEnableKey);
			private set => SetBool(IsEnableKey, value);
		}

		public virtual bool IsBiometricsEnabled
		{
			get => GetBool(IsBiometricsEnableKey);
			set => SetBool(IsBiometricsEnableKey, value);
		}

		public int AttemptsNumber
		{
			get => GetInt(AttemptsNumberKey);
			private set => SetInt(AttemptsNumberKey, value);
		}

		public int AutoLockInterval
		{
			get
			{
				var interval = GetInt(AutoLockIntervalKey);
				// 0 means nothing is stored, so the default is used; -1 passes through unchanged
				// and means auto-lock is off.
				if (interval == 0)
				{
					interval = AutoLockIntervalValues.AutoLockIntervalDefaultValue;
				}
				return interval;
			}

			protected set => SetInt(AutoLockIntervalKey, value);
		}

		/// <summary>
		/// False whenever limiting is turned off, and otherwise false once AttemptsNumber reaches
		/// AttemptsLimit; e.g. with the limit of 10, counts 0 through 9 still allow an attempt.
		/// </summary>
		public bool IsAvailableAttempt => NeedToLimitAttempsNumber && AttemptsNumber < AttemptsLimit;

		public AuthType CurrentAuthType => GetCurrentAuthType();

		public int PinCodeLength
		{
			get
			{
				var length = GetInt(PinCodeLengthKey);

				// 0 means no length was stored yet, so Security.DefaultCodeLength is reported.
				if (length == 0)
				{
					length = Security.DefaultCodeLength;
				}

				return length;
			}
			protected set => SetInt(PinCodeLengthKey, value);
		}

		string PinCodeHash
		{
			get => GetString(PinCodeHashKey);
			set => SetString(PinCodeHashKey, value);
		}

		bool IsTimeOver => idleTimer.IsTimeOver;

		/// <summary>
		/// On success stores the hash and length, then marks the user as authenticated and starts
		/// the idle timer through OnAuthEnabled. On failure nothing is stored and error holds the
		/// message.
		/// </summary>
		public virtual bool TryEnable(IEnumerable<int> pinCode, IEnumerable<int> confirmationPinCode, out string error)
		{
			if (!CanEnable(pinCode, confirmationPinCode, out var pinCodeLength, out var pinCodeHash, out error))
			{
				return false;
			}

			IsEnabled = true;

			PinCodeHash = pinCodeHash;
			PinCodeLength = pinCodeLength;

			OnAuthEnabled();
			return true;
		}

		/// <summary>
		/// Flags codes whose digits all rise by one, all fall by one or are all equal, e.g. 1234,
		/// 4321 or 7777. A code of zero or one digit passes all three loops and also counts as too
		/// simple.
		/// </summary>
		public bool IsTooSimpleSequence(IEnumerable<int> seq, out string error)
		{
			if (IsLadderSequence(seq) || IsReverseLadderSequence(seq) || IsEqualSequence(seq))
			{
				error = "Код-пароль слишком простой";
				return true;
			}
			error = null;
			return false;
		}

		/// <summary>
		/// Puts every stored value back to its default, stops the timer and clears the in-memory
		/// success flag, so IsAuthRequired becomes false.
		/// </summary>
		public virtual void Disable()
		{
			IsEnabled = false;
			IsBiometricsEnabled = false;
			PinCodeHash = string.Empty;
			PinCodeLength = Security.DefaultCodeLength;
			AutoLockInterval = AutoLockIntervalValues.AutoLockIntervalDefaultValue;

			ResetAuthAttemptsNumber();
			StopIdleTimer();
			OnAuthDisabled();
		}

		/// <summary>
		/// A wrong code raises AuthFailed only once the attempt limit is used up; earlier failures
		/// only raise the stored count.
		/// </summary>
		public bool TryAuthenticate(List<int> pinCode)
		{
			var isAuthenticated = ValidatePinCode(pinCode);

			if (isAuthenticated)
			{
				OnAuthSucceeded();
				return isAuthenticated;
			}

			OnAuthFailed();

			return isAuthenticated;
		}

		public bool SetAutoLockInterval(int interval)
		{
			// Only keys of the choice dictionary are accepted, so -1 is refused when the code
			// cannot be disabled.
			if (!AutoLockIntervalValues.AutoLockIntervalDict.ContainsKey(interval))
			{
				return false;
			}

			AutoLockInterval = interval;

			// A positive value restarts a running countdown with the new length or starts a
			// stopped one. -1 sets the timer interval to 0, which stops it and clears IsTimeOver.
			if (interval > 0)
			{
				idleTimer.IntervalInMinutes = (uint)interval;

				if (!idleTimer.IsStarted)
				{
					StartIdleTimer();
				}
			}
			else
			{
				idleTimer.IntervalInMinutes = 0;
			}

			return true;
		}

		public void OnBiometricAuthSucceeded()
		{
			OnAuthSucceeded();
		}

		public void OnUserInteraction()
		{
			ResetIdleTimer();
		}

		protected void StartIdleTimer()
		{
			// The default interval is set when the choices are first built, once the server's
			// features are known, which may be after this instance was made.
			_ = AutoLockIntervalValues.AutoLockIntervalDict;
			// If AutoLockInterval is -1 the interval stays 0, and Start then does nothing.
			if (idleTimer.IntervalInMinutes == 0 && AutoLockInterval > 0)
			{
				idleTimer.IntervalInMinutes = (uint)AutoLockInterval;
			}
			idleTimer.Start();
		}

		protected void ResetIdleTimer()
		{
			idleTimer.Reset();
		}

		protected void StopIdleTimer()
		{
			idleTimer.Stop();
		}

		protected bool CanEnable(IEnumerable<int> pinCode, IEnumerable<int> confirmationPinCode, out int length, out string hash, out string error)
		{
			length = -1;
			hash = null;

			// The same message is returned both for a length not in Security.DefaultCodeLengths
			// and for codes whose hashes differ.
			error = "Введенные пароли не совпадают";

			var pinCodeLength = pinCode.Count();

			if (!Security.DefaultCodeLengths.Contains(pinCodeLength))
			{
				return false;
			}

			var pinCodeHash = GetHashString(pinCode);
			var confirmationPinCodeHash = GetHashString(confirmationPinCode);

			if (pinCodeHash != confirmationPinCodeHash)
			{
				return false;
			}

			length = pinCodeLength;
			hash = pinCodeHash;

			return true;
		}

		protected virtual bool ValidatePinCode(IEnumerable<int> pinCode)
		{
			return PinCodeHash == GetHashString(pinCode);
		}

		protected void ResetAuthAttemptsNumber()
		{
			AttemptsNumber = 0;
		}

		protected void OnAuthEnabled()
		{
			authenticatedAtLeastOnce = true;
			StartIdleTimer();
			AuthEnabled?.Invoke(this, EventArgs.Empty);
		}

		protected void OnAuthSucceeded()
		{
			authenticatedAtLeastOnce = true;
			ResetAuthAttemptsNumber();
			StartIdleTimer();
			AuthSucceeded?.Invoke(this, EventArgs.Empty);
		}

		protected void OnAuthFailed()
		{
			// With limiting off, failures are not counted and AuthFailed never fires.
			if (NeedToLimitAttempsNumber)
			{
				AttemptsNumber++;
				if (!IsAvailableAttempt)
				{
					AuthFailed?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Codes are compared only as hashes of their TextHelper string form; the digits themselves
		/// are never stored.
		/// </summary>
		private string GetHashString(IEnumerable<int> pinCode) =>
			TextHelper.CalculateHash(TextHelper.GetString(pinCode));

		void HandleIdleTimeOver(object sender, EventArgs e)
		{
			AuthRequired?.Invoke(this, EventArgs.Empty);
		}

		protected void OnAuthDisabled()
		{
			// Clearing the flag makes a later re-enable start from the not-yet-authenticated state
			// until OnAuthEnabled sets it again.
			authenticatedAtLeastOnce = false;
			AuthDisabled?.Invoke(this, EventArgs.Empty);
		}

		private AuthType GetCurrentAuthType()
		{
			// if additional authentication is disabled then return None
			if (!IsEnabled)
			{
				return AuthType.None;
			}

			// if biometrics is unavailable or disabled then return PinCode
			if (!IsBiometricsAvailable || !IsBiometricsEnabled)
			{
				return AuthType.PinCode;
			}

			// otherwise return PinCodeWithBiometrics
			return AuthType.PinCodeWithBiometrics;
		}

		private bool IsLadderSequence(IEnumerable<int> sequence)
		{
			for (int i = 1; i < sequence.Count(); i++)
			{
				if (sequence.ElementAt(i) != sequence.ElementAt(i - 1) + 1)
				{
					return false;
				}
			}

			return true;
		}

		private bool IsReverseLadderSequence(IEnumerable<int> sequence)
		{
			for (int i = 1; i < sequence.Count(); i++)
			{
				if (sequence.ElementAt(i) != sequence.ElementAt(i - 1) - 1)
				{
					return false;
				}
			}

			return true;
		}

		private bool IsEqualSequence(IEnumerable<int> sequence)
		{
			for (int i = 1; i < sequence.Count(); i++)
			{
				if (sequence.ElementAt(i) != sequence.ElementAt(i - 1))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Single-shot countdown built on Task.Delay and a CancellationTokenSource. Each start or
		/// reset cancels the pending delay and begins a new one. When a delay completes, the timer
		/// marks itself stopped and timed out and raises TimeOver.
		/// </summary>
		class IdleTimer
		{
			private uint intervalInMinutes;
			private System.Threading.CancellationTokenSource cancellationTokenSource;

			public bool IsStarted { get; private set; }
			public bool IsTimeOver { get; private set; }
			public uint IntervalInMinutes
			{
				get
				{
					return intervalInMinutes;
				}
				set
				{
					intervalInMinutes = value;
					// A positive value restarts the countdown only if it is already running; 0
					// stops it and clears IsTimeOver.
					if (intervalInMinutes > 0)
					{
						Reset();
					}
					else
					{
						Stop();
					}
				}
			}

			public IdleTimer(uint intervalInMinutes)
			{
				this.intervalInMinutes = intervalInMinutes;
			}

			/// <summary>
			/// Start acts only when stopped and Reset only when running, so Reset never starts a
			/// stopped timer.
			/// </summary>
			public void Start()
			{
				if (!IsStarted)
				{
					StartOrReset();
				}
			}

			public void Reset()
			{
				if (IsStarted)
				{
					StartOrReset();
				}
			}

			public void Stop()
			{
				IsStarted = false;
				IsTimeOver = false;

				GetRidIdleTimerCancellationTokenSource();
			}

			private void StartOrReset()
			{
				// With an interval of 0 nothing happens and IsStarted keeps its old value.
				if (IntervalInMinutes > 0)
				{
					IsTimeOver = false;
					IsStarted = true;

					GetRidIdleTimerCancellationTokenSource();

					cancellationTokenSource = new System.Threading.CancellationTokenSource();
					// The delay runs unawaited; keeping its token source lets the next reset or
					// stop cancel it before it fires.
					StartOrResetDelayTaskAsync(cancellationTokenSource.Token).DoNotAwait();
				}
			}

			async System.Threading.Tasks.Task StartOrResetDelayTaskAsync(System.Threading.CancellationToken token)
			{
				try
				{
					// The interval is read when the delay begins, e.g. 10 gives a ten-minute wait;
					// later changes take effect only through a reset.
					await System.Threading.Tasks.Task.Delay(TimeSpan.FromMinutes(IntervalInMinutes), token);
					IsStarted = false;
					IsTimeOver = true;
					TimeOver?.Invoke(this, EventArgs.Empty);
				}
				catch (System.Threading.Tasks.TaskCanceledException)
				{
					/* Nothing to do, task is just cancelled  */
				}
			}

			private void GetRidIdleTimerCancellationTokenSource()
			{
				if (cancellationTokenSource != null)
				{
					cancellationTokenSource.Cancel();
					cancellationTokenSource.Dispose();
					cancellationTokenSource = null;
				}
			}

			public event EventHandler TimeOver;
		}
	}
}
