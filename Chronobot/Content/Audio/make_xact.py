#!/usr/bin/env python3
"""Writes the game's XACT files: Chronobot.xgs (settings), WaveBank.xwb and SoundBank.xsb.

MonoGame has no XACT content processor, so the build runs this script (see Chronobot.csproj).
The files follow the binary layout MonoGame 3.8's AudioEngine, WaveBank and SoundBank readers
expect (MonoGame.Framework/Audio/Xact/*.cs). Every cue plays a short silent 16-bit mono PCM wave:
the art and sound of the game are placeholders.

Usage: python3 make_xact.py OUTPUT_DIR
"""
import os
import struct
import sys

# Every cue the game plays or gets (grep -e PlayCue -e GetCue Chronobot/src); add new ones here.
MUSIC_CUES = ["menuMusic", "levelMusic", "tutorialMusic"]
EFFECT_CUES = ["victory", "loss", "layBomb", "gotShot", "bombSelectOpen", "explode", "shoot"]

CATEGORIES = ["Global", "Default", "Music"]  # the standard XACT categories, by index
DEFAULT_CATEGORY, MUSIC_CATEGORY = 1, 2
WAVE_BANK_NAME = "WaveBank"                  # the SoundBank finds the WaveBank by this name
SOUND_BANK_NAME = "SoundBank"

SAMPLE_RATE = 22050
WAVE_SAMPLES = SAMPLE_RATE // 10             # 0.1 s of silence per cue
VOLUME_0DB = 0xB4                            # XACT volume byte for 0 dB


def cstrings(names):
    return b"".join(n.encode("ascii") + b"\0" for n in names)


def fixed(name, size):
    return name.encode("ascii").ljust(size, b"\0")


def xgs():
    """Global settings: three categories, two cue variables, no RPC curves, no DSP presets."""
    # name, flags (1 public, 4 cue instance, 8 reserved), initial, min, max
    variables = [("Distance", 0x0D, 0.0, 0.0, 3.4e38),
                 ("OrientationAngle", 0x0D, 0.0, -180.0, 180.0)]
    header_size = 77
    cats = b"".join(struct.pack("<BHHBHBB", 0xFF, 0, 0, 0, 0xFFFF, VOLUME_0DB, 0x2)
                    for _ in CATEGORIES)   # no instance limit, no fades, 0 dB, public
    vars_ = b"".join(struct.pack("<Bfff", f, i, lo, hi) for _, f, i, lo, hi in variables)
    cat_names = cstrings(CATEGORIES)
    var_names = cstrings(v[0] for v in variables)
    cats_off = header_size
    vars_off = cats_off + len(cats)
    cat_names_off = vars_off + len(vars_)
    var_names_off = cat_names_off + len(cat_names)
    end = var_names_off + len(var_names)
    head = b"XGSF" + struct.pack("<HHHIIB", 46, 42, 0, 0, 0, 1)
    head += struct.pack("<HHHHHHH", len(CATEGORIES), len(variables), 0x16, 0x16, 0, 0, 0)
    head += struct.pack("<11I", cats_off, vars_off, 0, 0, 0, 0,
                        cat_names_off, var_names_off, end, end, end)
    assert len(head) == header_size
    return head + cats + vars_ + cat_names + var_names


def xwb(count):
    """Non-streaming wave bank (version 46) with `count` silent PCM entries."""
    data_len = WAVE_SAMPLES * 2
    # mini format: codec 0 (PCM), 1 channel, rate, block align 2, bit 31 set = 16-bit
    fmt = 0 | (1 << 2) | (SAMPLE_RATE << 5) | (2 << 23) | (1 << 31)
    header_size = 12 + 5 * 8
    bank_data = struct.pack("<II", 0, count) + fixed(WAVE_BANK_NAME, 64)
    bank_data += struct.pack("<IIIIQ", 24, 64, 4, 0, 0)  # entry size, name size, alignment
    meta = b"".join(struct.pack("<IIIIII", (WAVE_SAMPLES << 4), fmt, i * data_len, data_len,
                                0, WAVE_SAMPLES) for i in range(count))
    play = b"\0" * (data_len * count)
    bank_off = header_size
    meta_off = bank_off + len(bank_data)
    play_off = meta_off + len(meta)
    segments = [(bank_off, len(bank_data)), (meta_off, len(meta)), (0, 0), (0, 0),
                (play_off, len(play))]
    head = b"WBND" + struct.pack("<II", 46, 44)
    head += b"".join(struct.pack("<II", o, n) for o, n in segments)
    assert len(head) == header_size
    return head + bank_data + meta + play


def xsb(cues):
    """Sound bank (version 43): one simple cue per (name, category), cue i plays wave i."""
    header_size = 74
    name_off = header_size
    wb_names_off = name_off + 64
    cue_names = cstrings(name for name, _ in cues)
    cue_names_off = wb_names_off + 64
    simple_off = cue_names_off + len(cue_names)
    sounds_off = simple_off + 5 * len(cues)
    sound_size = 12
    simple = b"".join(struct.pack("<BI", 0x04, sounds_off + i * sound_size)
                      for i in range(len(cues)))
    # flags 0 (simple sound), category, volume, pitch, priority, filter, track, wave bank 0
    sounds = b"".join(struct.pack("<BHBhBHHB", 0, cat, VOLUME_0DB, 0, 0, 0, i, 0)
                      for i, (_, cat) in enumerate(cues))
    assert len(sounds) == sound_size * len(cues)
    end = sounds_off + len(sounds)
    head = b"SDBK" + struct.pack("<HHHIIB", 46, 43, 0, 0, 0, 1)
    head += struct.pack("<HHHHBHHH", len(cues), 0, 0xFFFF, len(cues), 1, len(cues),
                        len(cue_names), 0)
    head += struct.pack("<10I", simple_off, 0xFFFFFFFF, cue_names_off, 0xFFFFFFFF, 0xFFFFFFFF,
                        0xFFFFFFFF, wb_names_off, 0xFFFFFFFF, 0xFFFFFFFF, sounds_off)
    assert len(head) == header_size
    return head + fixed(SOUND_BANK_NAME, 64) + fixed(WAVE_BANK_NAME, 64) + cue_names + simple + sounds


def main():
    out = sys.argv[1] if len(sys.argv) > 1 else os.path.dirname(os.path.abspath(__file__))
    os.makedirs(out, exist_ok=True)
    cues = [(n, MUSIC_CATEGORY) for n in MUSIC_CUES] + [(n, DEFAULT_CATEGORY) for n in EFFECT_CUES]
    files = {"Chronobot.xgs": xgs(), "WaveBank.xwb": xwb(len(cues)), "SoundBank.xsb": xsb(cues)}
    for name, data in files.items():
        with open(os.path.join(out, name), "wb") as f:
            f.write(data)


if __name__ == "__main__":
    main()
