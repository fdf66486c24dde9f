using System.Collections.Generic;

namespace AssistCollector {
  /// <summary>
  /// コマンドの組を保持します。
  /// </summary>
  public class CmdSet {

    /// <summary>
    /// コマンドの配列
    /// </summary>
    Cmd[] cmdSet;

    #region プロパティ
    /// <summary>
    /// コマンドの数を取得します。
    /// </summary>
    public int Count {
      get {
        // A null array counts as an empty set, so Count is 0 rather than an exception.
        if (this.cmdSet == null) {
          return 0;
        }
        return this.cmdSet.Length;
      }
    }

    /// <summary>
    /// 指定したインデックスのコマンドを取得します。
    /// </summary>
    /// <param name="index">インデックス</param>
    public Cmd this[int index] {
      // No bounds check here: an index outside 0..Count-1 throws the array's
      // IndexOutOfRangeException.
      get { return this.cmdSet[index]; }
    }
    #endregion//プロパティ

    #region コンストラクタ

    /// <summary>
    /// コマンドの組のインスタンスを初期化します。
    /// </summary>
    /// <param name="cmdSet">コマンドの配列</param>
    public CmdSet(Cmd[] cmdSet) {
      // Keeps the caller's array reference, so later changes to that array show through this set.
      this.cmdSet = cmdSet;
    }

    #endregion//コンストラクタ

    #region メソッド

    /// <summary>
    /// コマンドを順に返す列挙子を取得します。
    /// </summary>
    /// <returns>コマンドの列挙子</returns>
    public IEnumerator<Cmd> GetEnumerator() {
      // Throws NullReferenceException when the array is null, although Count reports 0 for that
      // case; callers that enumerate must pass a non-null array.
      foreach (Cmd cmd in this.cmdSet) {
        yield return cmd;
      }
    }

    #endregion//メソッド
  }
}
