#!/usr/bin/env python3
"""Build tool: finds the files of src/ that don't compile yet and leaves them out of the build.

Starting from every file of src/ (or, with --keep, from the current list), it builds, leaves out each
src/ file with an error, and builds again until the build is clean. It rewrites the left-out block of
src/Assembly-CSharp.csproj and prints each file with the first error that kept it out, for the README.
"""
import re, subprocess, sys, os

top = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
proj = os.path.join(top, 'src', 'Assembly-CSharp.csproj')
art = sys.argv[sys.argv.index('--artifacts') + 1] if '--artifacts' in sys.argv else '/tmp/art-leave-out'
ERR = re.compile(r'^(.*?)\((\d+),\d+\): error (CS\d+): (.*?) \[')
BLOCK = re.compile(r"(<ItemGroup Condition=\"'\$\(AllFiles\)' != 'true'\">\n)(.*?)(  </ItemGroup>)", re.S)

def current():
    return re.findall(r'<Compile Remove="([^"]+)"', BLOCK.search(open(proj).read()).group(2))

def write(left):
    s = open(proj).read()
    body = ''.join(f'    <Compile Remove="{f}" />\n' for f in sorted(left))
    open(proj, 'w').write(BLOCK.sub(lambda m: m.group(1) + body + m.group(3), s))

def build():
    out = subprocess.run(['dotnet', 'build', proj, '--artifacts-path', art, '-v', 'q', '-clp:NoSummary'],
                         capture_output=True, text=True).stdout
    errs = {}
    for line in out.splitlines():
        m = ERR.match(line.strip())
        if m:
            errs.setdefault(m.group(1), f'{m.group(3)}: {m.group(4)}')
    return errs, out

left = set(current()) if '--keep' in sys.argv else set()
why = {}
while True:
    write(left)
    errs, out = build()
    src = {os.path.relpath(p, os.path.join(top, 'src')): e for p, e in errs.items()
           if os.path.abspath(p).startswith(os.path.join(top, 'src') + os.sep)}
    other = {p: e for p, e in errs.items() if p not in [os.path.join(top, 'src', k) for k in src]}
    if other and not src:
        print('errors outside src/:'); [print(' ', p, e) for p, e in other.items()]; sys.exit(1)
    if not src:
        if 'error' in out and 'Build succeeded' not in out and not errs:
            print(out[-2000:]); sys.exit(1)
        break
    for f, e in src.items():
        left.add(f); why[f] = e
    print(f'left out {len(left)}', file=sys.stderr)
for f in sorted(left):
    print(f'- `src/{f}`: {why.get(f, "")}')
